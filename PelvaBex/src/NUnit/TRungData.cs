/*
 * Opens ladder test modules and checks the data attached to chosen rungs of the first logic: a
 * name string for CHP and CHF, two parameter operands on CHF rungs, ECR parameter data and an IP
 * address. Rungs are picked with the two indexes of getRung at positions fixed by the test files.
 * Each test casts the generic rung data with as and asserts non-null before reading it, so a wrong
 * data class fails cleanly.
 */
namespace	PelvaBex.NUnit
{
	using	System;

	using	global::NUnit.Framework;

	using	PelvaBex.Compilador_Ladder;
	using	PelvaBex.ModuloSW;
	using	Drabevex;

	[TestFixture]
	public class	TRungData
	{
		public	TRungData()
		{
		}
		[Test]
		public	void	TestarRungDataCHP()
		{
			KModuloLadder	modLadder = new KModuloLadder();
			Assert.IsTrue(modLadder.Abrir(TPathTestes.GetPathTestes() + "f-TESTE2.001"));
			KLogica	logica	 = modLadder.GetLogica(0);
			KRung	rung0	 = logica.getRung(0,0);
			KRungData	data = rung0.GetRungData();
			// The as cast gives null if the rung holds another data class, which the next assert
			// catches before GetSting is called.
			KRungDatastring	data2	 = (data as KRungDatastring);
			Assert.IsTrue(data2!=null);
			Assert.IsTrue(data2.GetSting()=="CHP_1");

			KRung	rung1	 = logica.getRung(1,0);

			// The rung at (1,0) carries the CHP operand itself, which must have type CHP and
			// address 5.
			KDrabevex	oper	 = rung1.GetOperand();
			Assert.IsTrue(oper.GetTipo()==KDrabevex.TipoDrabevex.AL_MEM);
			Assert.IsTrue(oper.GetEndereco()==5);

			KInstrucaoCHP	instr	 = new KInstrucaoCHP();
			// The new instance is replaced by the instruction read from the logic; the CHP name
			// and operand 1 must match the rung data above.
			instr	 = logica.GetInstrucao(0,0) as KInstrucaoCHP;
			Assert.IsTrue(instr.GetCHPName()=="CHP_1");
			Assert.IsTrue(instr.GetOperInst(1).GetEndereco()==5);
		}
		[Test]
		public	void	TestarRungDataCHF()
		{
			KModuloLadder	modLadder = new KModuloLadder();
			Assert.IsTrue(modLadder.Abrir(TPathTestes.GetPathTestes() + "f-TESTE2.001"));
			KLogica	logica	 = modLadder.GetLogica(0);

			KRung	rung0	 = logica.getRung(0,1);
			KRungData	data = rung0.GetRungData();
			KRungDatastring	data2 = (data as KRungDatastring);
			Assert.IsTrue(data2!=null);
			Assert.IsTrue(data2.GetSting()=="CHF_1");

			KRung	rung1	 = logica.getRung(1,2);
			KRungData	dataBase	 = rung1.GetRungData();
			// The CHF rungs at (1,2) and (2,2) each hold two parameters, compared by Equals with
			// operands parsed from text.
			KRungDataParamChf	data3	 = (dataBase as KRungDataParamChf);
			Assert.IsTrue(data3!=null);
			Assert.IsTrue(data3.GetQtdParam()==2);
			KDrabevex	oper = new KDrabevex("%A1");
			Assert.IsTrue(data3.GetParam(0).Equals(oper));
			KDrabevex	oper1 = new KDrabevex("%M18");
			Assert.IsTrue(data3.GetParam(1).Equals(oper1));

			KRung	rung2	 = logica.getRung(2,2);
			KRungData	dataBase2	 = rung2.GetRungData();
			KRungDataParamChf	data4	 = (dataBase2 as KRungDataParamChf);
			Assert.IsTrue(data4!=null);
			Assert.IsTrue(data4.GetQtdParam()==2);
			KDrabevex	oper2 = new KDrabevex("%A2");
			Assert.IsTrue(data4.GetParam(0).Equals(oper2));
			KDrabevex	oper3 = new KDrabevex("%A3");
			Assert.IsTrue(data4.GetParam(1).Equals(oper3));
		}
		[Test]
		public	void	TestarRungDataECH()
		{
			KModuloLadder	modLadder = new KModuloLadder();
			Assert.IsTrue(modLadder.Abrir(TPathTestes.GetPathTestes() + "F-ECR.001"));
			KLogica	logica	 = modLadder.GetLogica(0);
			KRung	rung0	 = logica.getRung(1,1);
			KRungData	data = rung0.GetRungData();
			// Only the data class of rung (1,1) is asserted in this test.
			KRungDataParamEcr	data2 = (data as KRungDataParamEcr);
			Assert.IsTrue(data2!=null);
			KDrabevex	ingressos = new KDrabevex("%M1");
			KDrabevex	egressos  = new KDrabevex("%M3");
			string sSaida = "";
			KDrabevex	oproper	 = null;
			for(int i = 0;i<6;i++)
			{
				for(int j = 0;j<6;j++)
				{
					if(oproper!=null)
						sSaida = sSaida + '\t' + oproper;
					else
						sSaida = sSaida + '\t' + "---------";
				}
				sSaida = sSaida + '\n';
			}
		}
	    [Test]
	    public void TestarRungDataLTH()
	    {
	        KModuloLadder comp = new KModuloLadder();
	        Assert.IsTrue(comp.Abrir(TPathTestes.GetPathTestes() + "f-TESTE2.001"));
        	
	        //Obtem a 1ª Lógica no módulo
	        KLogica oLog = comp.GetLogica(0);

	        KRung oRung = oLog.getRung(2, 5);
	        KRungData oRungData = oRung.GetRungData();
        	
	        // Rung (2,5) must hold IP-address data whose text matches exactly.
	        KRungDataEnderecoIP oRungEndIP = (oRungData as KRungDataEnderecoIP);
	        Assert.IsTrue(oRungEndIP != null);
	        Assert.IsTrue(oRungEndIP.GetEndereco() == "192.168.0.2");
	    }
	}
}
