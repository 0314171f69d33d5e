/*
 * Date and number variants of WebTextBox that change only the input type.
 */
using Ixlelin.Framework.UI;

namespace Ixlelin.Framework.UI.EX
{
	public class WebDateBox : WebTextBox
	{
		protected override string InputType
		{
			get { return "date"; }
		}
	}

	public class WebFloatBox : WebTextBox
	{
		protected override string InputType
		{
			get { return "number"; }
		}
	}
}
