/*
 * Converts a DateTime to whole seconds since 1970-01-01 UTC, truncating any fraction.
 */
using System;

namespace Elvera.Tracking
{
	internal static class DateTimeEx
	{
		static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long AsUnixTimestamp(this DateTime dateTime)
		{
			return (long)(dateTime - UnixEpoch).TotalSeconds;
		}
	}
}
