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
		/// Expects a "year-month-day" string; on a bad part it logs an error and keeps what parsed
		/// so far.
		/// </summary>
		public BannerDate(string date)
		{
			string[] components = date.Split(new char[] {'-'});

			if (components.Length != 3 || !int.TryParse(components[0], out year) ||
				!int.TryParse(components[1], out month) || !int.TryParse(components[2], out day)) {
				Debug.LogError("Date " + date + " should be three int components, is " + components.Length + " components");
			}
		}

		public BannerDate()
		{
		}
	}
}
