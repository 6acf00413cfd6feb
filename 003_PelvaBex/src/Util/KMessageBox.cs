/*
 * Question box of the kernel: shows a text with the chosen buttons and icon in a WinForms message
 * box and gives back the button the user pressed.
 */
using System;
using System.Windows.Forms;

namespace CommonST
{
	public class KMessageBox
	{
		[Flags]
		public enum Button
		{
			OK		= 1,
			Cancel	= 2,
			Yes		= 4,
			No		= 8
		};

		public enum Icon
		{
			None,
			Information,
			Warning,
			Error,
			Question
		};

		public enum Result
		{
			None,
			OK,
			Cancel,
			Yes,
			No
		};

		private static KMessageBox instance;

		private KMessageBox()
		{}

		public static KMessageBox GetInstance()
		{
			if(instance == null){
				instance = new KMessageBox();
			}
			return instance;
		}

		public Result Show(string strTexto, Button botoes, Icon icone)
		{
			MessageBoxButtons mbBotoes;
			if((botoes & (Button.Yes | Button.No)) == (Button.Yes | Button.No)){
				mbBotoes = ((botoes & Button.Cancel) != 0) ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
			}
			else if((botoes & Button.Cancel) != 0){
				mbBotoes = MessageBoxButtons.OKCancel;
			}
			else{
				mbBotoes = MessageBoxButtons.OK;
			}

			MessageBoxIcon mbIcone;
			switch(icone){
				case Icon.Information:
					mbIcone = MessageBoxIcon.Information;
					break;
				case Icon.Warning:
					mbIcone = MessageBoxIcon.Warning;
					break;
				case Icon.Error:
					mbIcone = MessageBoxIcon.Error;
					break;
				case Icon.Question:
					mbIcone = MessageBoxIcon.Question;
					break;
				default:
					mbIcone = MessageBoxIcon.None;
					break;
			}

			switch(MessageBox.Show(strTexto, Application.ProductName, mbBotoes, mbIcone)){
				case DialogResult.OK:
					return Result.OK;
				case DialogResult.Cancel:
					return Result.Cancel;
				case DialogResult.Yes:
					return Result.Yes;
				case DialogResult.No:
					return Result.No;
				default:
					return Result.None;
			}
		}
	}
}
