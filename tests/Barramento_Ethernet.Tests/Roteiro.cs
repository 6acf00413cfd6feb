using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using PelvaBex.Registro.ModuloC;

namespace Barramento_Ethernet.Tests
{
	/// <summary>
	/// Starts the program through CMain.Main with its arguments, as a user does, and plays a script:
	/// each step runs once the form it names is the front form (a message box is "MessageBoxForm";
	/// its text, read from Mono's MessageBoxForm, is kept in Mensagens). Also copies the shipped sample files
	/// to a temp folder.
	/// </summary>
	static class Roteiro
	{
		public static readonly List<string> Mensagens = new List<string>();
		public static string Dir;

		/// <summary>Where the program writes Log.log (its own join of the startup folder).</summary>
		public static string Log { get { return Application.StartupPath + "\\Log.log"; } }

		public static string Arq(string nome) { return Path.Combine(Dir, nome); }

		/// <summary>Copies the shipped sample files (Exemplo) to a fresh temp folder.</summary>
		public static void CopiarExemplo()
		{
			Dir = Path.Combine(Path.GetTempPath(), "bar-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			foreach (string f in Directory.GetFiles(Path.Combine(TestContext.CurrentContext.TestDirectory, "Exemplo")))
				File.Copy(f, Arq(Path.GetFileName(f)));
			File.Delete(Log);
			Mensagens.Clear();
		}

		public static void Limpar()
		{
			Directory.Delete(Dir, true);
			File.Delete(Log);
		}

		public static T C<T>(Form f, string nome) where T : Control { return (T)f.Controls.Find(nome, true)[0]; }

		public static void Clicar(Form f, string nome) { C<Button>(f, nome).PerformClick(); }

		public static readonly Action<Form> FecharMensagem = f =>
		{
			Mensagens.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
			f.Close();
		};

		public static void Rodar(string[] args, params object[] passos)
		{
			Rodar(() => typeof(CMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args }), passos);
		}

		public static void Rodar(Action inicio, params object[] passos)
		{
			Queue<KeyValuePair<string, Action<Form>>> fila = new Queue<KeyValuePair<string, Action<Form>>>();
			for (int i = 0; i < passos.Length; i += 2)
				fila.Enqueue(new KeyValuePair<string, Action<Form>>((string)passos[i], (Action<Form>)passos[i + 1]));
			DateTime limite = DateTime.Now.AddSeconds(60);
			Timer vigia = new Timer { Interval = 500 };
			vigia.Tick += delegate
			{
				if (DateTime.Now > limite && Application.OpenForms.Count > 0)
					Application.OpenForms[Application.OpenForms.Count - 1].Close();
			};
			vigia.Start();
			Agendar(fila);
			try
			{
				inicio();
			}
			finally
			{
				vigia.Stop();
			}
			Assert.AreEqual(0, fila.Count, "passos que nao rodaram: " + string.Join(", ", fila.Select(p => p.Key)));
		}

		/// <summary>One timer per step: a tick never runs while an earlier one waits in a dialog.</summary>
		static void Agendar(Queue<KeyValuePair<string, Action<Form>>> fila)
		{
			if (fila.Count == 0)
				return;
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form topo = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
				if (topo == null || !topo.Visible || topo.GetType().Name != fila.Peek().Key)
					return;
				timer.Stop();
				Action<Form> acao = fila.Dequeue().Value;
				Agendar(fila);
				acao(topo);
			};
			timer.Start();
		}

		public static KRegInterfaceEthernet LerRegistro(string arq)
		{
			byte[] dados = File.ReadAllBytes(arq);
			KRegInterfaceEthernet reg = new KRegInterfaceEthernet();
			reg.Desmonta(ref dados);
			return reg;
		}

		public static void SalvarRegistro(KRegInterfaceEthernet reg, string arq)
		{
			byte[] buf = new byte[32000];
			int iTam = reg.Monta(ref buf, 16);
			buf[12] = (byte)(iTam >> 8);
			buf[13] = (byte)iTam;
			File.WriteAllBytes(arq, buf.Take(iTam).ToArray());
		}

		public static T Sub<T>(KRegInterfaceEthernet reg, int slot, KSubRegistroInterfaceEthernet.SubRegistroEthernet id) where T : KSubRegistroInterfaceEthernet
		{
			return (T)reg.GetInterfaceEthernet(slot).GetSubRegistro(id);
		}
	}
}
