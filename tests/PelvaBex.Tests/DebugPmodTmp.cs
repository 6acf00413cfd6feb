using System;
using NUnit.Framework;
using PelvaBex.Footer;
using PelvaBex.ModuloSW;
namespace PelvaBex.Tests
{
	[TestFixture]
	public class DebugPmodTmp
	{
		[Test]
		public void Crc()
		{
			KModulo m = new KModuloFactory().Criar(KModulo.TipoModulo.Procedimento, KModulo.TipoLinguagem.Assembly);
			m.SetNumeroModulo(7); m.SetNome("P-SOMA.007");
			byte[] pby = new byte[KModulo.TAMANHO_MAXIMO];
			m.Montar(ref pby);
			int tam = KCabecalhoModulo.GetTamanhoModulo(pby);
			Console.WriteLine("tam " + tam);
			Console.WriteLine(BitConverter.ToString(pby, 0, tam));
			KRegFtStatus st = new KRegFtStatus();
			Console.WriteLine("des " + st.Desmontar(ref pby, tam - 50) + " crc " + st.GetCrc());
			byte[] c = (byte[])pby.Clone(); c[12]=0; c[13]=0;
			c[9]=0; for(int k=42;k<46;k++) c[k]=0;
			Console.WriteLine("z " + KRegFtStatus.GeraCrc(ref c, (ushort)tam, 0x84CE17F7));
			for (int a = 0; a < tam; a++) { byte[] d = (byte[])c.Clone(); for (int b=0;b<256;b++){ d[a]=(byte)b; if (KRegFtStatus.GeraCrc(ref d,(ushort)tam,0x84CE17F7)==st.GetCrc()) Console.WriteLine("hit " + a + " " + b);} }
			for (int w = tam-4; w <= tam+4; w++)
				Console.WriteLine(w + " " + KRegFtStatus.GeraCrc(ref c, (ushort)w, 0x84CE17F7) + " / " + KRegFtStatus.GeraCrc(ref pby, (ushort)w, 0x84CE17F7));
		}
	}
}
