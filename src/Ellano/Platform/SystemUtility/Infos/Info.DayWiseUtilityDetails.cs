/*
 * Holds a month and a year, both as strings, with a list of per-day entries. Details pairs a full
 * DateTime with a count.
 */
using System;
using System.Collections.Generic;

using Ellano.Data.Sorting;

using Ellano.Core;



namespace Ellano.Platform.SystemUtility.Infos
{
	public class DayWiseUtilityDetails
	{
		public string? Month { get; set; }
		public string? Year { get; set; }
		public List<DayDetails>? Daylist { get; set; }

		public class DayDetails
		{
			public int Day { get; set; }
			public int Count { get; set; }
			public string DayOfWeek { get; set; }
			public string classname { get; set; }
		}
		public class Details
		{
			public DateTime Day { get; set; }
			public int Count { get; set; }
		}

	}
}
