/*
 * Question box of the kernel: shows a text with the chosen buttons and icon in a WinForms message
 * box and gives back the button the user pressed. The kernel only asks Yes/No questions, so only
 * those buttons, the question icon and their answers are here.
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
			Yes		= 1,
			No		= 2
		};

		public enum Icon
		{
			Question
		};

		public enum Result
		{
			None,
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
			switch(MessageBox.Show(strTexto, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)){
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
