/*
 * Maps the login provider bound on the login page to the view that presents it. A
 * username/password provider gives LoginUsernameView and a gesture provider gives
 * LoginGestureView. Null or any other value gives null.
 */
using System;
using System.Globalization;
using ZenteTro.ViewModels.Login;
using ZenteTro.Views.Phone.Parts;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Ioc;

namespace ZenteTro.Converters
{
    public class LoginProviderToUiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each login view is built once per login page (LoginPage removes the earlier ones) and
            // cached in the container. Later calls return that instance.
            if (value != null)
            {
                // The type checks run in order, so a value matching the first check never reaches
                // the gesture branch.
                if (value is UsernamePasswordLoginProvider)
                {
                    if(!SimpleIoc.Default.IsRegistered<LoginUsernameView>())
                    {
                        var view = new LoginUsernameView((UsernamePasswordLoginProvider) value);
                        // The registered factory returns this same object, so later GetInstance
                        // calls get the view built here.
                        SimpleIoc.Default.Register(() => view);
                        return view;
                    }
                    // The provider passed in now is not used; the cached view keeps the provider
                    // it was created with.
                    return SimpleIoc.Default.GetInstance<LoginUsernameView>();
                }

                if (value is GestureLoginProvider)
                {
                    if(!SimpleIoc.Default.IsRegistered<LoginGestureView>())
                    {
                        var view = new LoginGestureView((GestureLoginProvider)value);
                        SimpleIoc.Default.Register(() => view);
                        return view;
                    }
                    return SimpleIoc.Default.GetInstance<LoginGestureView>();
                }
            }

            // Null or unrecognized provider types show no view.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
