using System;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	public static class Util
	{
		public static bool IsNullOrEmpty(string text)
		{
			return string.IsNullOrEmpty(text);
		}
	}

	public class XConvert : BLogic
	{
		public string ToString(string text)
		{
			return text ?? "";
		}

		public string ToString(bool value)
		{
			return value ? "True" : "False";
		}

		/// <summary>
		/// "True" (what ToString(true) gives and a posted check box sends) is true; anything else false.
		/// </summary>
		public bool ToBoolean(string text)
		{
			return text == "True";
		}

		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}
}
