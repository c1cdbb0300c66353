/*
 * Bindable state for a PDF viewer page: the document data, an error flag and a flag that controls
 * whether the viewer is shown. Unlike the other view models here, it implements
 * INotifyPropertyChanged itself. Each setter compares the new value with the current one and
 * raises PropertyChanged only when they differ.
 */
using ZenteTro.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.Pdf
{
    public class PdfViewerViewModel : INotifyPropertyChanged
    {
        public PdfData PdfData
        {
            get { return _pdfData; }
            set
            {
                if (_pdfData != value)
                {
                    _pdfData = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Error
        {
            get { return _error; }
            set
            {
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool ShowViewer
        {
            get { return _showViewer; }
            set
            {
                if (_showViewer != value)
                {
                    _showViewer = value;
                    OnPropertyChanged();
                }
            }
        }

        private PdfData _pdfData;
        private bool _error;
        private bool _showViewer;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a notification for any property name. When called from
        /// inside a property setter without an argument, CallerMemberName fills in that property's
        /// name.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName]string propertyname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
