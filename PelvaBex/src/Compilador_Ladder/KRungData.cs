/*
 * Base class for the instruction-specific data of a rung. Each subclass keeps its own fields and
 * converts them to and from bytes through GetData and SetData, which KRung uses when it builds its
 * wrapper. The base holds no data: it returns an empty byte array, ignores SetData and prints as
 * an empty string, so a rung with plain KRungData contributes nothing.
 */
namespace PelvaBex.Compilador_Ladder
{
	using System;

	using PelvaBex.ReferenciaCruzada;

	/// <summary>
	/// Classe abstrata que representa da instrução de um Rung. Contém tipos primitivos
	/// que servem para guardar a informação referente a esspecificação de uma dada instrução.
	/// </summary>
	[System.Serializable]
	public class KRungData
	{

		public KRungData()
		{
		}

		/// <summary>
		///Método que retorna em formato STRING
		/// </summary>
		/// <returns>Retorna em formato STRING o Drabevex</returns>
		public virtual string ToString()
		{
			// The base text is empty; subclasses append their own part to it.
			return "";
		}

		/// <summary>
		/// Obtem o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <returns>Array de bytes do Rung Data.</returns>
		public virtual byte [] GetData()
		{
			// A new zero-length array is returned on each call, so KRung.WrapperGetRung can
			// iterate it without a null check.
			return new byte[0];
		}
		
		/// <summary>
		/// Modifica o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <param name="Abyte">Array de bytes do Rung Data.</param>
		public virtual void SetData(byte [] Abyte)
		{
		}
		
		/// <summary>
		/// Cria um clone do RungData
		/// </summary>
		/// <returns></returns>
		public  virtual KRungData Clone()
		{
			// This is a shallow copy; subclasses that hold reference-type collections or ranges
			// override it to copy them.
			KRungData rungDataClone = (KRungData)MemberwiseClone();
			
			return rungDataClone;
		}
	}
}
