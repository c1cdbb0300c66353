/*
 * Builds a badge icon file name from a fixed prefix and a count, taken either from the injected
 * count provider or from the caller. Counts 1 to 9 each get their own file, zero gets the plain
 * icon and larger counts share one overflow file.
 */
using System;

namespace PelveNix.Mobile.Core.Ui.Services
{
    public abstract class BadgeIconService
    {
        readonly string _iconPrefix;
        readonly IBadgeCountProvider _bcProvider;
        protected BadgeIconService(string iconPrefix, IBadgeCountProvider bcProvider)
        {
            // An empty prefix is rejected like a null one, both with ArgumentNullException.
            if (string.IsNullOrEmpty(iconPrefix))
                throw new ArgumentNullException(nameof(iconPrefix));
            if (bcProvider == null)
                throw new ArgumentNullException(nameof(bcProvider));
            _iconPrefix = iconPrefix;
            _bcProvider = bcProvider;
        }
        public string GetBadgeIcon()
        {
            var count = _bcProvider.Count();
            // With prefix "mail": 0 gives "mail.png", 3 gives "mail_3.png", 12 gives
            // "mail_more.png"; a negative count also passes the <= 9 test, e.g. "mail_-1.png".
            if (count == 0)
                return _iconPrefix + ".png";
            else if (count <= 9)
                return string.Format("{0}_{1}.png", _iconPrefix, count);
            else //if count > 9
                return _iconPrefix + "_more.png";
        }

        public string GetBadgeIcon(int count)
        {
            if (count == 0)
                return _iconPrefix + ".png";
            else if (count <= 9)
                return string.Format("{0}_{1}.png", _iconPrefix, count);
            else //if count > 9
                return _iconPrefix + "_more.png";
        }
    }
}
