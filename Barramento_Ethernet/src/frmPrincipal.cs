/*
 * Lets the user edit the Ethernet modules of a controller bus and then writes the results to
 * files. The constructor reads the file paths from the argument list, decodes the register file
 * into a KRegInterfaceEthernet, opens the configuration module and builds one button per slot.
 * Each button opens the settings dialog for its module type. After every edit, DisableRedundancias
 * updates the enabled state of redundancy partner slots. OK runs the verifier, writes the
 * communication file and the register file, and records "1" or "0" in Log.log. Cancel or any other
 * close without OK records "0".
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ModuloSW;
using PelvaBex.Registro;
using Drabevex;
using PelvaBex.Verificador;

namespace Barramento_Ethernet
{
	public class frmPrincipal : System.Windows.Forms.Form
	{	
		#region Definições
		private const string NOME_FILE_LOG = "Log.log";
		#endregion 

		#region Atributos
		/// <summary>
		/// Argument list from the caller: index 0 is the register file, 1 the bus file, 2 the
		/// communication file, 3 the output octet and 4 the configuration module file, so it needs
		/// at least five entries.
		/// </summary>
		private string[]  m_listaParams;
		private string	  m_strFileRegistro = "";
		private string	  m_strFileBarramento = "";
		private string	  m_strFileComunic = "";
		private	string	  m_strFileModC = "";
		private	KModuloConfiguracao	m_modC;
		
		private System.Windows.Forms.GroupBox m_grpBarramento0;
		/// <summary>
		/// Set once in the constructor and not recomputed after edits; passed negated to the 3414
		/// dialog.
		/// </summary>
		private bool m_is3405_3412Presente = false;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancelar;
		/// <summary>
		/// Holds the state of all 16 slots for the whole session; dialogs, the redundancy logic and
		/// the save path all read and write this one object.
		/// </summary>
		private KRegInterfaceEthernet m_interfaceEthernet = null;
		private System.ComponentModel.Container components = null;
		#endregion Atributos

		#region Propriedades
		public string PathFileRegistro
		{
			get
			{
				return m_strFileRegistro;
			}
			set
			{
				this.m_strFileRegistro = value;
			}
		}

		public string PathFileBarramento
		{
			get
			{
				return m_strFileBarramento;
			}
			set
			{
				this.m_strFileBarramento = value;
			}
		}

		public string PathFileComunic
		{
			get
			{
				return m_strFileComunic;
			}
			set
			{
				this.m_strFileComunic = value;
			}
		}

		public string PathFileModC
		{
			get
			{
				return m_strFileModC;
			}
			set
			{
				this.m_strFileModC = value;
			}
		}

		public KModuloConfiguracao ModuloC
		{
			get
			{
				return m_modC;
			}
			set
			{
				this.m_modC = value;
			}
		}
		#endregion Propriedades

		/// <summary>
		/// The order of these calls matters: paths must be set before the files load, and
		/// gerarInterfaceBarramento needs both the loaded register and the group box that
		/// InitializeComponent creates. Convert.ToUInt16 throws if listaParams[3] is not a number
		/// in 0..65535.
		/// </summary>
		public frmPrincipal(string[] listaParams)
		{
			this.m_listaParams = listaParams;
			KDrabevex.SetPrimeiroOctetoSaida(System.Convert.ToUInt16(listaParams[3]));
			setFileNames();
			carregarArquivoRegistro();
			carregarArquivoModC();
			InitializeComponent();
			gerarInterfaceBarramento();
			m_is3405_3412Presente = getIndexPrimeiroComunicao() >= 0;
		}

		#region Métodos públicos
		/// <summary>
		/// Returns a clone, so callers cannot change the form's register through the returned
		/// object.
		/// </summary>
		public KRegInterfaceEthernet GetRegInterfaceEthernet()
		{
			return (KRegInterfaceEthernet)(this.m_interfaceEthernet.Clone());
		}
		#endregion Métodos públicos

		#region Métodos protegidos
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion Métodos protegidos

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPrincipal));
            this.m_grpBarramento0 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lblTitulo = new System.Windows.Forms.Label();
            this.m_lblDescricao = new System.Windows.Forms.Label();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancelar = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBarramento0
            // 
            this.m_grpBarramento0.Location = new System.Drawing.Point(9, 96);
            this.m_grpBarramento0.Name = "m_grpBarramento0";
            this.m_grpBarramento0.Size = new System.Drawing.Size(584, 128);
            this.m_grpBarramento0.TabIndex = 4;
            this.m_grpBarramento0.TabStop = false;
            this.m_grpBarramento0.Text = "Barramento 0";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_lblTitulo);
            this.panel1.Controls.Add(this.m_lblDescricao);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(602, 88);
            this.panel1.TabIndex = 6;
            // 
            // m_lblTitulo
            // 
            this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
            this.m_lblTitulo.Name = "m_lblTitulo";
            this.m_lblTitulo.Size = new System.Drawing.Size(200, 16);
            this.m_lblTitulo.TabIndex = 3;
            this.m_lblTitulo.Text = "Barramento Ethernet";
            // 
            // m_lblDescricao
            // 
            this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
            this.m_lblDescricao.Name = "m_lblDescricao";
            this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
            this.m_lblDescricao.TabIndex = 4;
            this.m_lblDescricao.Text = "Configure a comunicação ethernet dos módulos do barramento";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.Location = new System.Drawing.Point(440, 232);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.TabIndex = 0;
            this.m_btnOk.Text = "&Ok";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancelar
            // 
            this.m_btnCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancelar.Location = new System.Drawing.Point(520, 232);
            this.m_btnCancelar.Name = "m_btnCancelar";
            this.m_btnCancelar.TabIndex = 1;
            this.m_btnCancelar.Text = "&Cancelar";
            this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
            // 
            // frmPrincipal
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancelar;
            this.ClientSize = new System.Drawing.Size(602, 263);
            this.Controls.Add(this.m_btnCancelar);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_grpBarramento0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrincipal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Barramento Ethernet";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPrincipal_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Métodos privados
		/// <summary>
		/// Scans slots 0 to 15 in order and returns the first slot holding a 3405 or 3412, or -1 if
		/// there is none; for example, a 3412 in slot 5 and a 3405 in slot 9 gives 5.
		/// </summary>
		private int getIndexPrimeiroComunicao()
		{
			KConfigInterfaceEthernet configInterface;
			for (int i = 0; i < 16; i++)
			{
				configInterface = this.m_interfaceEthernet.GetInterfaceEthernet(i);
				if (configInterface != null)
				{
					if (configInterface.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405)
					{						
						return i;
					}
					if (configInterface.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3412)
					{						
						return i;
					}
				}
			}
			return -1;
		}

		private void gerarInterfaceBarramento()
		{		

			KConfigInterfaceEthernet configuracaoInterfaceEthernet;			
			// Builds two sets of 16 buttons, but only the set with i == 0 is added to the form.
			// For that set, posBarr equals j, so each button's Tag is its slot number.
			for (int i = 0; i < 2; i++)
			{			
				int x = 15;
				int y = 15;
				for (int j = 0; j < 16; j++)
				{										
					int posBarr = j + (i * 16);
					// Lays buttons out in rows of eight, 70 px apart horizontally and 55 px apart
					// vertically; for example, j = 9 starts the second row at y = 70 and is placed
					// at x = 85.
					if (j > 0 && j % 8 == 0)
					{
						y += 55;			
						x = 15;
					}
					Button btn = new Button();										
					btn.Height = 50;
					btn.Width = 65;
					btn.Top =	y;
					btn.Left = x;
					btn.Tag = posBarr;
					btn.Click += new EventHandler(btnBarramento_Click);
					string nom = "";
					configuracaoInterfaceEthernet = this.m_interfaceEthernet.GetInterfaceEthernet(j);
					if (configuracaoInterfaceEthernet != null)
					{												
						nom = KConfigInterfaceEthernet.GetNomeInterfaceEthernet(configuracaoInterfaceEthernet.GetIDInterface());						
					}
					else
					{					
						// An empty slot shows dashes and its button starts disabled;
						// DisableRedundancias enables only slots that hold a module.
						nom = "-----";
						btn.Enabled = false;
					}
					btn.Text = nom + "\n" + "\n" + "pos " + j;
					if (i == 0)
					{						
						this.m_grpBarramento0.Controls.Add(btn);
					}					
					x += 70;															
				}							
			}
			DisableRedundancias();
		}

		/// <summary>
		/// Runs in two passes so that every redundancy pair is known before any button state
		/// changes. The first pass collects the slot after each module with NIC teaming on. The
		/// second pass decides which buttons are enabled. Example: slot 2 has teaming on and slot 3
		/// is empty, so teaming on slot 2 is switched off and button 3 stays disabled; if slot 3
		/// held a 3414 instead, button 3 would be disabled.
		/// </summary>
		private void DisableRedundancias()
		{
			ArrayList listPos = new ArrayList();
			// Controls were added in slot order, so control index i lines up with slot i here.
			for (int i = 0; i < this.m_grpBarramento0.Controls.Count; i++)
			{
				Button btn = this.m_grpBarramento0.Controls[i] as Button;
				if (btn != null)
				{
					int posBarr = (int)btn.Tag;
					KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet(i);
					if (cfg != null)
					{
						KSubRegRedundancia subCfg = (KSubRegRedundancia)cfg.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia);
						if (subCfg != null && subCfg.IsNICTeamingHabilitado())
						{
							listPos.Add(posBarr + 1);
						}
					}						
				}

			}

			for (int i = 0; i < this.m_grpBarramento0.Controls.Count; i++)
			{
				Button btn = this.m_grpBarramento0.Controls[i] as Button;
				if (btn != null)
				{
					int posBarr = (int)btn.Tag;
					if (listPos.Contains(posBarr))
					{						
						KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet((byte)posBarr);
						// A partner slot that is empty or holds a 3405/3412 cannot act as a
						// redundancy partner. Teaming on the previous slot is therefore cleared
						// and saved back into the register.
						if (cfg == null || (cfg.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405 || cfg.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3412))
						{
							//3405/3412
							KConfigInterfaceEthernet cfg3414 = this.m_interfaceEthernet.GetInterfaceEthernet((byte)posBarr - 1);
							
							// cfg3414 is taken from the slot where the first pass found teaming
							// on, so that slot holds a module.
							KSubRegRedundancia subCfg3414 = (KSubRegRedundancia)cfg3414.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia);
							subCfg3414.SetNICTeamingHabilitado(false);
							cfg3414.SetSubRegistro(subCfg3414);
							this.m_interfaceEthernet.SetInterfaceEthernet(cfg3414);

							if (cfg == null)
							{
								btn.Enabled = false;
							}
							else
							{
								btn.Enabled = true;
							}					
						}
						else
						{
							// The partner slot holds a module of another type, so it is controlled
							// from the previous slot and its button stays disabled.
							btn.Enabled = false;																
						}
						
					}
					else
					{					
						KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet((byte)posBarr);							
						if (cfg != null)
						{
							btn.Enabled = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses the dialog by module type; any other ID gets no dialog.
		/// </summary>
		private void editarcfgInterfaceEthernet(int iPosBarr, KConfigInterfaceEthernet cfgInterfaceEthernet)
		{
			switch(cfgInterfaceEthernet.GetIDInterface())
			{
				case KConfigInterfaceEthernet.InterfaceEthernet.iePX3414:
					editarcfgInterfaceEthernet3414(iPosBarr, cfgInterfaceEthernet);
					break;
				case KConfigInterfaceEthernet.InterfaceEthernet.iePX3412:
				case KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405:
					editarcfgInterfaceEthernet3405(cfgInterfaceEthernet);
					break;
			}	
		}

		private void editarcfgInterfaceEthernet3405(KConfigInterfaceEthernet cfgInterfaceEthernet)
		{
			frmEthernet formEthernet = new frmEthernet(cfgInterfaceEthernet);
			// The register is replaced only when the dialog returns OK.
			if (formEthernet.ShowDialog() == DialogResult.OK)
			{
				cfgInterfaceEthernet = formEthernet.GetRegistro();
				this.m_interfaceEthernet.SetInterfaceEthernet(cfgInterfaceEthernet);
			}
			formEthernet.Dispose();
		}

		/// <summary>
		/// Looks only at the next slot, and only if it is within 0..15. The flag passed to the
		/// dialog is true when that slot holds a 3414 whose redundancy sub-register has teaming
		/// off.
		/// </summary>
		private void editarcfgInterfaceEthernet3414(int iPosBarr, KConfigInterfaceEthernet cfgInterfaceEthernet)
		{
			bool desabilitadoPorRedundancia = false;
			if (iPosBarr + 1 < 16)
			{
				KConfigInterfaceEthernet nextInterfaceEthernet = this.m_interfaceEthernet.GetInterfaceEthernet((byte)iPosBarr + 1);
				if (nextInterfaceEthernet != null && nextInterfaceEthernet.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3414)
				{
					KSubRegRedundancia subReg3414 = (KSubRegRedundancia)nextInterfaceEthernet.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia);
					if (subReg3414 != null)
					{
						desabilitadoPorRedundancia = !subReg3414.IsNICTeamingHabilitado();
					}
				}
			}
			
			frmEthernet3414 formEthernet = new frmEthernet3414(cfgInterfaceEthernet, !this.m_is3405_3412Presente, desabilitadoPorRedundancia);
			if (formEthernet.ShowDialog() == DialogResult.OK)
			{
				cfgInterfaceEthernet = formEthernet.GetRegistro();
				this.m_interfaceEthernet.SetInterfaceEthernet(cfgInterfaceEthernet);
			}
			formEthernet.Dispose();
		}

		/// <summary>
		/// Preenche os registros a partir do arquivo de registro.
		/// </summary>
		private bool carregarArquivoRegistro()
		{
			byte[] bytesArqReg = lerArquivoRegistro();
			this.m_interfaceEthernet = new KRegInterfaceEthernet();	
			if (bytesArqReg == null)
			{
				return false;
			}

			this.m_interfaceEthernet.Desmonta(ref bytesArqReg);		
			
			return true;
		}

		private bool salvarArquivoRegistro()
		{
			// Monta writes into a fixed 32000-byte buffer and returns the length used. Only that
			// many bytes are copied out.
			byte[] bufferRet = new byte[32000];
			int tamReg = this.m_interfaceEthernet.Monta(ref bufferRet, 16);
			byte[] arquivoRegOut = new byte[tamReg];
			Array.Copy(bufferRet, 0, arquivoRegOut, 0, tamReg);

			// The length is stored big-endian in bytes 12 and 13. For example, tamReg = 300
			// (0x012C) gives byte 12 = 1 and byte 13 = 44.
			arquivoRegOut[12] = (byte)(tamReg >> 8);	//tamanho do registro atualizado
			arquivoRegOut[13] = (byte)tamReg;			

			// FileMode.Create overwrites any existing register file.
			FileStream fileRegistro = new FileStream(this.m_strFileRegistro, FileMode.Create);

			if (!fileRegistro.CanWrite)
			{
				fileRegistro.Close();
				return false;
			}
			fileRegistro.Write(arquivoRegOut, 0, arquivoRegOut.Length);
			fileRegistro.Close();
			return true;
		}

		/// <summary>
		/// Abre e le o arquivo do registro (.reg) e o retorna em um vetor de bytes.
		/// </summary>
		private byte[] lerArquivoRegistro()
		{
			// A missing file shows a message and returns null instead of throwing.
			if (!File.Exists(this.m_strFileRegistro))
			{
				MessageBox.Show("Arquivo de Registro não encontrado.");
				return null;
			}
			FileStream fileRegistro = new FileStream(this.m_strFileRegistro, FileMode.Open, FileAccess.Read);

			if (!fileRegistro.CanRead)
			{
				fileRegistro.Close();
				return null;
			}

			int tamArq = (int)fileRegistro.Length;

			byte[] arquivoReg = new byte[tamArq];
			// Reads the whole file in a single Read call sized to the file length.
			fileRegistro.Read(arquivoReg, 0, tamArq);
			fileRegistro.Close();
			return arquivoReg;
		}

		/// <summary>
		/// Replaces ModuloC even when Abrir returns false. The result is returned to the caller.
		/// </summary>
		private bool carregarArquivoModC()
		{
			KModuloConfiguracao modC = new KModuloConfiguracao();
			bool ret = modC.Abrir(this.PathFileModC);
			this.ModuloC = modC;
			return ret;
		}

		/// <summary>
		/// Index 3 is skipped here because the constructor uses it as the output octet.
		/// </summary>
		private void setFileNames()
		{
			this.PathFileRegistro = m_listaParams[0];
			this.PathFileBarramento = m_listaParams[1];
			this.PathFileComunic = m_listaParams[2];		
			this.PathFileModC = m_listaParams[4];
		}

		/// <summary>
		/// Writes "1" or "0" to Log.log in the application's startup folder. StreamWriter(path)
		/// overwrites the file, so only the last result stays.
		/// </summary>
		public bool WriteLog(bool isResultOk)
		{			
			string pathInicio = System.Windows.Forms.Application.StartupPath;
			string path = pathInicio + "\\" + NOME_FILE_LOG;
			StreamWriter sr = new StreamWriter(path);
			if (isResultOk)
			{
				sr.WriteLine("1");
			}
			else
			{
				sr.WriteLine("0");
			}			
			sr.Close();
			return true;
		}
		#endregion Métodos privados

		#region Delegados do eventos de controle 
		private void btnBarramento_Click(object sender, System.EventArgs e)
		{
			Button btn = sender as Button;
			if (btn != null)
			{
				int posBarr = (int)btn.Tag;
				// The tag is cast back to a slot index. Clicks on empty slots do nothing.
				KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet((byte)posBarr);
				if (cfg != null)
				{
					editarcfgInterfaceEthernet(posBarr, cfg);
					// Runs again after every edit because the dialog may have turned teaming on or
					// off.
					DisableRedundancias();
				}
			}			
		}		

		private bool verificarRegistros()
		{
			KListaDeOcorrVerificacao	ocorrencias = new KListaDeOcorrVerificacao();

			ArrayList registros = new ArrayList();
			registros.Add(this.m_interfaceEthernet);

			// The verifier reads the Ethernet bus from ModuloC, so the current register is set on
			// it first.
			this.ModuloC.SetBarramentoEthernet(m_interfaceEthernet);
			KVerificadorModuloC verificador = new KVerificadorModuloC(this.ModuloC, registros);

			verificador.VerificarRegistroEthernet(ocorrencias);				

			// Verifica se houve ocorrências e encerra o vetor de erros, caso seja necessário
			int nTamanho = ocorrencias.GetQtdOcorrencias();
			if ( nTamanho > 0 )
			{
				// Caps the loop at one, so only the first occurrence is shown even when there are
				// several.
				nTamanho = 1;

				for ( int i = 0; i < nTamanho; i++ )
				{
					KOcorrVerificacaoUnit ocorrencia = ocorrencias.GetOcorrencia(i);
					System.Windows.Forms.MessageBox.Show (ocorrencia.GetDescricao () + " (" + ocorrencia.GetLocalizacao () + ").",  "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
			return true;
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{			
			// When verification fails, nothing is saved and the form is not closed by this handler.
			// The button's DialogResult OK is taken back, so a later close writes 0 to the log.
			if (!verificarRegistros())
			{
				this.DialogResult = DialogResult.None;
				return;
			}

			// A 3405/3412 takes priority. Its basic sub-register supplies the communication file.
			int iPosEthernetDoisModulos = getIndexPrimeiroComunicao();
			if (iPosEthernetDoisModulos >= 0)
			{				
				KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet(iPosEthernetDoisModulos);
				ComunicacaoParams cP = new ComunicacaoParams();
				cP.SubRegEthernetBasico = (KSubRegEthernetBasico)(cfg.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico));
				cP.SalvarArquivoComunicacao(this.PathFileComunic);
			}
			else 
			{
				// Otherwise the first 3414 with Alnet II enabled supplies it. If there is none, no
				// communication file is written.
				for (int i = 0; i < 16; i++)
				{
					KConfigInterfaceEthernet cfg = this.m_interfaceEthernet.GetInterfaceEthernet(i);
					if (cfg != null && cfg.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3414)
					{
						KSubRegParametrosGenericos subReg = (KSubRegParametrosGenericos)cfg.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);
						if (subReg != null && subReg.IsProtocoloAlnetIIHabilitado())
						{
							ComunicacaoParams cP = new ComunicacaoParams();
							cP.SubRegEthernetBasico = (KSubRegEthernetBasico)(cfg.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico));
							cP.SalvarArquivoComunicacao(this.PathFileComunic);
							break;
						}
					}
				}				
			}
			
			bool result = salvarArquivoRegistro();

			// Logs the register save result only. The communication file save does not affect it.
			WriteLog(result);			

			this.Close();
		}

		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmPrincipal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// After a successful OK the form's DialogResult is OK, so the log written by the OK
			// handler is kept. Every other close records failure.
			if (this.DialogResult != DialogResult.OK)
			{
				WriteLog(false);
			}			
		}
		#endregion Delegados do eventos de controle 		
	}
}
