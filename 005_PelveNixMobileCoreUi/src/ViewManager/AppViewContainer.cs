/*
 * Holds a named pair of page types, one for tablets and one for phones, and creates pages from
 * them by reflection. In singleton mode each form factor's page is created on first request and
 * the same instance is returned afterwards; otherwise every call creates a new page.
 */
using System;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.ViewManager
{
    public class AppViewContainer
    {
        readonly bool _singleton;
        Page _tabletView;
        Page _phoneView;

        #region Methods

        public AppViewContainer(string name, Type tabletViewType, Type phoneViewType, bool singleton = false)
        {
            _singleton = singleton;
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            if (tabletViewType == null)
                throw new ArgumentNullException(nameof(tabletViewType));
            if (phoneViewType == null)
                throw new ArgumentNullException(nameof(phoneViewType));

            Name = name;
            TabletViewType = tabletViewType;
            PhoneViewType = phoneViewType;
        }
        #endregion

        #region Properties

        public string Name { get; set; }
        public Type TabletViewType { get; set; }
        public Type PhoneViewType { get; set; }
        #endregion

        #region Methods Public
        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor, and the cast throws
        /// if the type is not a Page; a cached page is kept even if TabletViewType is changed
        /// later.
        /// </summary>
        public Page CreateTabletView()
        {
            if (_singleton)
            {
                if (_tabletView == null)
                    _tabletView = (Page)Activator.CreateInstance(TabletViewType);
                return _tabletView;
            }
            else
            {
                return (Page)Activator.CreateInstance(TabletViewType);
            }
        }
        public Page CreatePhoneView()
        {
            // The phone page is cached separately from the tablet page, so a singleton container
            // can hold one of each.
            if (_singleton)
            {
                if (_phoneView == null)
                    _phoneView = (Page)Activator.CreateInstance(PhoneViewType);
                return _phoneView;
            }
            else
            {
                return (Page)Activator.CreateInstance(PhoneViewType);
            }
        }
        #endregion
    }
}
