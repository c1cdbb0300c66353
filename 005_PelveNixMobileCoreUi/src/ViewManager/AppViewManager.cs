/*
 * Registry of view containers keyed by name, resolving a name to a page built for the current
 * device idiom. Registration returns the manager so calls can be chained; duplicate or unknown
 * names throw exceptions with localized messages.
 */
using System;
using System.Collections.Generic;
using PelveNix.Mobile.I18n;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.ViewManager
{
    public class AppViewManager
    {
        #region Constructors

        #endregion

        #region Statics

        #endregion

        #region Fields

        readonly Dictionary<string, AppViewContainer> _containers = new Dictionary<string, AppViewContainer>();
        #endregion

        #region Properties

        #endregion

        #region Methods Public

        public AppViewManager Register(AppViewContainer viewContainer)
        {
            // The container's Name at registration is the key; changing Name afterwards does not
            // move the entry.
            if (_containers.ContainsKey(viewContainer.Name))
                throw new Exception(string.Format(AppResources.AppViewContainer_DuplicateRegistration, nameof(AppViewContainer), viewContainer.Name));
            _containers.Add(viewContainer.Name, viewContainer);
            return this;
        }
        public Page GetView(string containerName)
        {
            // Only the phone idiom gets the phone view; tablet, desktop and every other idiom get
            // the tablet view.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return GetPhoneView(containerName);
            }
            else
            {
                return GetTabletView(containerName);
            }
        }
        Page GetTabletView(string containerName)
        {
            // A null name makes ContainsKey throw ArgumentNullException before the lookup.
            if (_containers.ContainsKey(containerName))
                return _containers[containerName].CreateTabletView();
            throw new Exception(string.Format(AppResources.AppViewContainer_InvalidTabletView, nameof(Page), containerName));
        }
        Page GetPhoneView(string containerName)
        {
            if (_containers.ContainsKey(containerName))
                return _containers[containerName].CreatePhoneView();
            throw new Exception(string.Format(AppResources.AppViewContainer_InvalidPhoneView, nameof(Page), containerName));

        }
        #endregion
    }
}
