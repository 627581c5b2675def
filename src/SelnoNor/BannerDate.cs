using System;
using UnityEngine;

namespace SelnoNor
{
	[Serializable]
	public class BannerDate
	{
		[Range(2017, 2042)]
		public int year = 2017;

		[Range(1, 12)]
		public int month = 1;

		[Range(1, 31)]
		public int day = 1;

		/// <summary>
		/// Expects a "year-month-day" string; on a bad part it logs an error and keeps the date it
		/// had.
		/// </summary>
		public BannerDate(string date)
		{
			string[] components = date.Split(new char[] {'-'});
			int parsedYear, parsedMonth, parsedDay;

			if (components.Length != 3 || !int.TryParse(components[0], out parsedYear) ||
				!int.TryParse(components[1], out parsedMonth) || !int.TryParse(components[2], out parsedDay)) {
				Debug.LogError("Date " + date + " should be three int components, is " + components.Length + " components");
			} else {
				year = parsedYear;
				month = parsedMonth;
				day = parsedDay;
			}
		}

		public BannerDate()
		{
		}
	}
}
