/*
 * Serializable settings for one banner campaign, from prefabs and start date to teaser text and
 * target; the controller takes the last campaign in its array that has started and asks
 * ShouldShow.
 */
using System;
using UnityEngine;

namespace SelnoNor
{
	[Serializable]
	public class BannerConfiguration
	{
		public string name = "SET_CAMPAIGN_NAME";

		public Banner minimisedBannerPrefab;
		public Banner bannerPrefab;

		[Header("Time")]
		public BannerDate startDate;

		[Header("Copy")]
		public string teaserText;

		public BannerPeriodicityEnum periodicity;

		[Header("Connectivity")]
		public bool requiresInternetConnectionToShow;

		[Header("Target")]
		public BannerTarget target;

		/// <summary>
		/// Builds a date at midnight; an impossible day, such as 31 in a 30-day month, makes
		/// DateTime throw.
		/// </summary>
		public DateTime GetStartDate()
		{
			return new DateTime(startDate.year, startDate.month, startDate.day);
		}

		/// <summary>
		/// Shows only with both prefabs set, periodicity EveryAppStart, and reachability when it is
		/// required.
		/// </summary>
		public bool ShouldShow()
		{
			return minimisedBannerPrefab != null && bannerPrefab != null &&
				periodicity == BannerPeriodicityEnum.EveryAppStart &&
				(!requiresInternetConnectionToShow || Application.internetReachability != NetworkReachability.NotReachable);
		}
	}
}
