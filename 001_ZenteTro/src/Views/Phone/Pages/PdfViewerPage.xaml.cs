/*
 * Downloads a station plan PDF over the live cloud connection each time the page appears and shows
 * it in a Syncfusion viewer. View model flags control what is visible. ShowViewer turns on once
 * the viewer reports the document loaded, and Error turns on if the download or load throws.
 */
using ZenteTro.ViewModels.Pdf;
using ZenteTro.Models;
using PelveNix.Mobile.Cloud.Api.Communication;
using System;
using System.IO;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenteTro.Views.Phone.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : ContentPage {
        public PdfViewerPage(PdfData pdfData) {
            InitializeComponent();

            _vm.PdfData = pdfData;
        }

        private async void HandleAppearing(object sender, EventArgs args) {
            var connection = App.Database.AppConnections.GetByPk(Storage.Models.AppConnectionId.LiveConnection.ToString());
            // With no stored live connection the page returns quietly and sets neither ShowViewer
            // nor Error.
            if (connection == null)
                return;

            try {
                // The station id picks the path, and PdfData.ToUrl appends the rest of the
                // request.
                var url = $"/pharaocloudapi/api/DownloadCenter/Stations/{_vm.PdfData.StationId}/S2MapDownload{_vm.PdfData.ToUrl()}";
                using (var httpClient = new ApiHttpClient(new Uri(connection.Value), App.Api.AccessToken)) {
                    var response = await httpClient.GetByteArrayAsync(url);
                    
                    // Subscribed before LoadDocument so that a load finishing during the call
                    // still raises this handler.
                    _viewer.DocumentLoaded += HandleDocumentLoaded;
                    _viewer.LoadDocument(new MemoryStream(response));
                }
            }
            catch (Exception) {
                // A plan reference that did not parse (no PdfData), or any download or load
                // failure, shows the plan-not-found label instead of the viewer.
                _vm.Error = true;
            }
        }

        private void HandleZoomChanged(object sender, Syncfusion.SfRangeSlider.XForms.ValueEventArgs args) {
            // The slider value is used directly as the zoom percentage.
            _viewer.ZoomPercentage = args.Value;
        }

        private void HandleDocumentLoaded(object sender,  EventArgs args) {
            _vm.ShowViewer = true;
        }
    }
}
