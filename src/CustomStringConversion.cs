using UnityEngine;

using System;

using Object=UnityEngine.Object;

public static class CustomStringConversion {
	
	public static string SeparatorDisplay( int price ){
		return price.ToString("N0");
	}
	
	/// <summary>
	/// Expects yyyyMMddHHmmss once spaces are removed; input shorter than 14 chars without its
	/// spaces gives DateTime.MinValue.
	/// </summary>
	public static DateTime ConvertStringtoDateTime(string date_str)
    {
            DateTime dt = DateTime.MinValue;
			
			// The length is checked without spaces, as the parts below are read.
			if (date_str.Replace(" ", string.Empty).Length<14)
			{
				return dt;
			}
			
			date_str = date_str.Replace(" ", string.Empty);
            // Hour 24 becomes 23:59:59 of the same day, e.g. 20240101240000 becomes
            // 20240101235959.
            if (date_str.Substring(8, 2) == "24")
            {
                date_str = date_str.Substring(0, 8) + "235959";
            }

            dt = new DateTime(
                               Convert.ToInt32(date_str.Substring(0, 4))
                               , Convert.ToInt32(date_str.Substring(4, 2))
                               , Convert.ToInt32(date_str.Substring(6, 2))
                               , Convert.ToInt32(date_str.Substring(8, 2))
                               , Convert.ToInt32(date_str.Substring(10, 2))
                               , Convert.ToInt32(date_str.Substring(12, 2))
                             );


            return dt;
     }
}
