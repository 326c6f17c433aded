/*
 * Keeps, for each device address, a queue of the times its recent notifications were let through.
 * A notification counts as spam when its device already has the maximum within the sliding window.
 * A lock guards the shared dictionary and its queues.
 */
using System;
using System.Collections.Generic;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// Drops the notifications of a device that sends more than MaxNotificationsPerInterval of
    /// them within Interval; the device's later notifications pass again once its rate falls.
    /// </summary>
    public class SpamFilter
    {
        private const int MaxNotificationsPerInterval = 20;
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(10);
        private readonly Dictionary<string, Queue<DateTime>> _arrivals = new Dictionary<string, Queue<DateTime>>();
        private bool _spamFilterEnabled = true;

        public bool SpamFilterEnabled
        {
            get { return _spamFilterEnabled; }
            set { _spamFilterEnabled = value; }
        }

        public bool IsSpam(Notification notification)
        {
            if (!_spamFilterEnabled)
            {
                return false;
            }

            lock (_arrivals)
            {
                Queue<DateTime> arrivals;
                if (!_arrivals.TryGetValue(notification.DeviceAddress, out arrivals))
                {
                    arrivals = new Queue<DateTime>();
                    _arrivals.Add(notification.DeviceAddress, arrivals);
                }

                DateTime now = DateTime.Now;
                // Removes times older than Interval from the front; entries are enqueued in call
                // order.
                while (arrivals.Count > 0 && now.Subtract(arrivals.Peek()) > Interval)
                {
                    arrivals.Dequeue();
                }

                // Example: 20 notifications accepted within 3 s make the 21st spam. Rejected ones
                // are not recorded, so once the oldest time is more than 10 s old, a slot frees.
                if (arrivals.Count >= MaxNotificationsPerInterval)
                {
                    return true;
                }

                arrivals.Enqueue(now);
                return false;
            }
        }
    }
}
