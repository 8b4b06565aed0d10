/*
 * Supplies the list of AppScheduleLocalNotification entries to schedule.
 */
using System.Collections.Generic;

namespace Belsavel.Game
{
	public interface IAppNotificationDataSource
	{
		List<AppScheduleLocalNotification> GetScheduledNotification();
	}
}
