/*
 * The screens of the configuration module C editor, by which cross-reference entries and
 * verification findings say where an operand is used, and the display name of each screen.
 */
using System;

namespace PelvaBex
{
	public class KTelasModCMToolXE
	{
		public enum TelasModuloC
		{
			tmcIndefinida,
			tmcBarramento,
			tmcCOM2,
			tmcCOM3,
			tmcDeclaracaoDrabevexs,
			tmcEthernet,
			tmcModBusCliente,
			tmcModBusEscravo,
			tmcModBusMestre,
			tmcModBusServidor,
			tmcParametros
		};

		public static string GetNomeTela(TelasModuloC tela)
		{
			switch(tela){
				case TelasModuloC.tmcBarramento:
					return "Barramento";
				case TelasModuloC.tmcCOM2:
					return "COM2";
				case TelasModuloC.tmcCOM3:
					return "COM3";
				case TelasModuloC.tmcDeclaracaoDrabevexs:
					return "Declaração de Operandos";
				case TelasModuloC.tmcEthernet:
					return "Ethernet";
				case TelasModuloC.tmcModBusCliente:
					return "MODBUS Cliente";
				case TelasModuloC.tmcModBusEscravo:
					return "MODBUS Escravo";
				case TelasModuloC.tmcModBusMestre:
					return "MODBUS Mestre";
				case TelasModuloC.tmcModBusServidor:
					return "MODBUS Servidor";
				case TelasModuloC.tmcParametros:
					return "Parâmetros Gerais";
				default:
					return "";
			}
		}
	}
}
