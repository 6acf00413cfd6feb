/*
 * Turns operands into the text shown to the user and back, according to one display mode held by a
 * single shared instance. GetString and GetOpcaoVisualizacao both look the operand up in the tag
 * list of the first project in the solution. They fall back to the operand's own text when no tag
 * or wire info applies. GetDrabevex resolves a typed name back to an operand. Both forward calls
 * first copy the bus's first digital output operand into KDrabevex's static setting, so operand
 * text reflects the current configuration.
 */
using System;
using PelvaBex.Projeto_Kernel;
using Drabevex;

namespace PelvaBex.Tags
{
	/// <summary>
	/// Summary description for KTradutorOper.
	/// </summary>
	public class KTradutorOper
	{
		
		public enum OpcoesVisualizacao
		{
			Drabevex = 0,
			Tag,
			WireInfo
		}

		/// <summary>
		/// The single instance is created on the first GetInstance call; all its users share the
		/// display mode and the tag-plus-bit option.
		/// </summary>
		private static KTradutorOper					tradutor;
		private KTradutorOper.OpcoesVisualizacao	m_opcoes = KTradutorOper.OpcoesVisualizacao.Drabevex;
		private bool m_isTagMaisBit = false;
		


		private KTradutorOper()
		{
		}

		#region Metodos Estáticos

		public static KTradutorOper GetInstance()
		{
			if(tradutor == null)
			{
				tradutor = new KTradutorOper();
			}

			return tradutor;
		}
		#endregion METODOS ESTÁTICOS

		#region Metodos Públicos

		public void SetOpcoesVisualizacao(KTradutorOper.OpcoesVisualizacao opcoes)
		{
			m_opcoes = opcoes;
		}

		public KTradutorOper.OpcoesVisualizacao GetOpcoesVisualizacao()
		{
			return m_opcoes;
		}

		public void SetTagMaisBit(bool isTagMaisBit)
		{
			m_isTagMaisBit = isTagMaisBit;
		}

		
		public bool IsTagMaisBit()
		{
			return m_isTagMaisBit;
		}

		/// <summary>
		/// Reports the mode GetString will actually use for this operand; for example Tag mode
		/// falls back to Drabevex when neither the operand nor its parent operand has a tag.
		/// </summary>
		public KTradutorOper.OpcoesVisualizacao GetOpcaoVisualizacao(KDrabevex oper)
		{
			KTag tag = new KTag();
			this.setarPrimeiroOcteto();

			switch(m_opcoes)
			{
				case KTradutorOper.OpcoesVisualizacao.Tag:
				  tag = KSolution.GetInstance().Get(0).GetListaTags().GetTagDrabevex(oper);
				  if(tag != null)
					  return KTradutorOper.OpcoesVisualizacao.Tag;
				  else
				  {
					  bool isTagBit;
					  this.retornaStringTagBit(oper, out isTagBit);
					  if(isTagBit)
						  return OpcoesVisualizacao.Tag;
					  else
					  return KTradutorOper.OpcoesVisualizacao.Drabevex;
				  }

				case KTradutorOper.OpcoesVisualizacao.WireInfo:
				  tag = KSolution.GetInstance().Get(0).GetListaTags().GetTagDrabevex(oper);
				  if(tag != null)
				  {
					  if(tag.TemWireInfo())
						  return KTradutorOper.OpcoesVisualizacao.WireInfo;
					  else
						  return KTradutorOper.OpcoesVisualizacao.Drabevex;
				  }
				  else
					  return KTradutorOper.OpcoesVisualizacao.Drabevex;
				case KTradutorOper.OpcoesVisualizacao.Drabevex:
				default:
				  return KTradutorOper.OpcoesVisualizacao.Drabevex;
			}
		}

		public string GetString(KDrabevex oper)
		{
			KTag tag = new KTag();
			this.setarPrimeiroOcteto();
		   
			switch(m_opcoes)
			{
				case KTradutorOper.OpcoesVisualizacao.Tag:
					tag = KSolution.GetInstance().Get(0).GetListaTags().GetTagDrabevex(oper);
       			if(tag != null)
						return tag.GetTag();
					else
						return this.retornaStringTagBit(oper);

				case KTradutorOper.OpcoesVisualizacao.WireInfo:
					tag = KSolution.GetInstance().Get(0).GetListaTags().GetTagDrabevex(oper);
					if(tag != null)
					{
						if(tag.TemWireInfo())
						  return tag.GetWireInfo();
						else
						  return oper.ToString();
					}
					else
						return oper.ToString();

				case KTradutorOper.OpcoesVisualizacao.Drabevex:
				default:
				  return oper.ToString();
			}

		}

		private void setarPrimeiroOcteto()
		{
			ModuloSW.KModulo modConf;
			// Reads the configuration module of the first project and expects it to be a
			// KModuloConfiguracao.
			KSolution.GetInstance().Get(0).GetModulo(ModuloSW.KModulo.TipoModulo.Configuracao, 0, out modConf);
			Barramento.KRegistroBarramento barramento;
			((ModuloSW.KModuloConfiguracao)(modConf)).GetBarramento(out barramento);

			ushort wPrimeiroOctetoSaida = barramento.GetPrimeiroDrabevexSaidaDigital();
			KDrabevex.SetPrimeiroOctetoSaida(wPrimeiroOctetoSaida);
		}

		private string retornaStringTagBit(KDrabevex oper)
		{
			bool isTagBit;
			return this.retornaStringTagBit(oper, out isTagBit);
		}

		private string retornaStringTagBit(KDrabevex oper, out bool isTagBit)
		{
			isTagBit = false;

			string strRet;
			KTag		tag		= new KTag();
			KDrabevex operPai = new KDrabevex();
			
			// Only in tag-plus-bit mode, and only for a subdivided operand, is the text before the
			// first '.' looked up as a parent operand. A tagged parent yields its tag, '.', and
			// GetEnderecoSubdivisao(), and sets isTagBit.
			if(this.IsTagMaisBit())
			{
				if(oper.IsSubdivisao())
				{
					operPai.SetDrabevex(oper.ToString().Substring(0, oper.ToString().IndexOf(".")));
					tag = KSolution.GetInstance().Get(0).GetListaTags().GetTagDrabevex(operPai);
					if(tag != null)
					{
						strRet = tag.GetTag() + "." + oper.GetEnderecoSubdivisao();
						isTagBit = true;
					}
					else
						strRet = oper.ToString();	
				}
				else
					strRet = oper.ToString();

			}
			else
				strRet = oper.ToString();

			return strRet;
		}

		public string GetString(string strOper)
		{
			KDrabevex oper = new KDrabevex();
			// Returns null when strOper is not a valid operand.
			if(!oper.SetDrabevex(strOper))
				return null;

			return this.GetString(oper);
		}

		/// <summary>
		/// Tries, in order: an exact tag name, a generic "Tag[...]" form, a "Tag.b" form, and
		/// finally plain operand text; returns false with oper null when none match.
		/// </summary>
		public bool GetDrabevex(string str, out KDrabevex oper)
		{
			oper = null;
			KTag tag;
			tag = KSolution.GetInstance().Get(0).GetListaTags().GetTag(str);
			// primeiro testa se é uma tag 
			if(tag != null)
			{
				oper = tag.GetDrabevex();
				return true;
			}

			//testa se é uma tag generica (Tag[std])
			string strTag;
			if(str.Length > 0 && str[str.Length - 1] == ']' && str.IndexOf("[") >= 0)
			{
				strTag = str.Substring(0, str.IndexOf("["));
				tag = KSolution.GetInstance().Get(0).GetListaTags().GetTag(strTag);
				if(tag != null)
				{
					oper = tag.GetDrabevex();
					// The bracketed suffix is appended to the tag's operand text; for example
					// "Valve[2]", with Valve bound to operand X, yields X followed by "[2]".
					oper = new KDrabevex(oper.ToString() + str.Substring(str.IndexOf("[")));
				return true;
				}
			}

			// testa se é uma tag mais bit (Tag.bit)
			string strTagBit;
			// Only a single character after the final dot matches this form, and the tag's operand
			// must not already be subdivided.
			if(str.Length > 1 && str[str.Length - 2] == '.')
			{
				strTagBit = str.Substring(0, str.IndexOf("."));
				tag = KSolution.GetInstance().Get(0).GetListaTags().GetTag(strTagBit);
				if(tag != null)
				{
					oper = tag.GetDrabevex();
					if(!oper.IsSubdivisao())
					{
						oper = new KDrabevex(oper.ToString() + str.Substring(str.IndexOf(".")));
						return true;
					}
				}
			}
			// testa se é um drabevex válido
			KDrabevex operLocal = new KDrabevex();
			if(operLocal.SetDrabevex(str))
			{
				oper = operLocal;
				return true;
			}

			return false;
		}

		#endregion METODOS PUBLICOS
	}
}
