/*
 * Keeps an ordered list of views and shows the selected one as the content of ViewContainer, an
 * element from the XAML that InitializeComponent loads. Every selection path goes through
 * SelectView, which accepts only views already in the list and raises SelectedViewChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public delegate void SelectedViewChangedEventHandler(object sender,EventArgs e);
    
    public partial class SwipeView : ContentView
    {
        private List<View> _views = new List<View>();
        private View _selectedView;

        public View SelectedView => _selectedView;

        public List<View> Views => _views;

        public SwipeView()
        {
            InitializeComponent();
        }

        public event SelectedViewChangedEventHandler SelectedViewChanged;

        protected virtual void OnSelectedViewChanged()
        {
            SelectedViewChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public View AddView(View view)
        {
            // A duplicate is not added twice. The first view added is selected automatically;
            // later views are selected only through SetSelectedView.
            if (!_views.Contains(view))
                _views.Add(view);
            
            if (_selectedView == null)
                SelectView(view);

            return view;
        }

        public void SetSelectedView(View view)
        {
            SelectView(view);
        }

        public void SetSelectedView(int position)
        {
            // A position that is out of range or negative yields null and leaves the selection
            // unchanged.
            var view = _views.ElementAtOrDefault(position);
            if (null != view)
                SelectView(view);
        }

        private void SelectView(View view)
        {
            if (!_views.Contains(view))
                return;
            
            // Selecting the current view again still resets the content and raises the event.
            _selectedView = view;
            ViewContainer.Content = _selectedView;
            OnSelectedViewChanged();
        }
    }
}
