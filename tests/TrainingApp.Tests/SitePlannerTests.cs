using System.IO;
using System.Linq;
using Paroxe.PdfRenderer;
using TriLibCore.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.SitePlanner;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Jobs 29-32: the harbor-clinic site opened in the host's SiteViewer scene as SiteSelectedState opens it.</summary>
    [Collection("Engine")]
    public sealed class SitePlannerTests
    {
        private static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        [Fact]
        public void TheModelIsPlacedWithTheSiteFilesPivotAtTheLookAtPointAndTheWaypointsAreRead()
        {
            using var bed = new SiteBed();
            bed.Open();

            var bounds = GameObject.Find("HarborClinic").CalculateBounds();
            var waypoints = Object.FindObjectsOfType<WayPointView>().Select(w => $"{w.transform.position} {Mathf.Round(w.transform.eulerAngles.y)}").OrderBy(w => w);

            Assert.Equal((new Vector3(-10f, -1.5f, -8f), new Vector3(0f, 1.5f, 0f)), (bounds.min, bounds.max));
            Assert.Equal(new[] { "(-0.50, 0.10, -4.00) 270", "(-9.00, 0.10, -1.00) 90" }, waypoints);
        }

        [Fact]
        public void EachPdfOfTheSiteGetsATabThatShowsItInTheViewer()
        {
            using var bed = new SiteBed();
            bed.Open();
            var tab = Find<PDFToggleButtonItemView>("PDFToggleButtonItem(Clone)");
            var viewer = Find<PDFViewer>("PDFViewer");

            Assert.Equal("HarborClinic", tab.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.True(PointerInput.Click(tab.gameObject));
            Assert.True(viewer.gameObject.activeSelf && viewer.Document.GetPageCount() == 1);
            Assert.Equal(Path.Combine(bed.Folder, "HarborClinic.pdf"), viewer.FilePath);
            Assert.True(PointerInput.Click(Find<Button>("PdfCloseButton").gameObject));
            Assert.False(viewer.gameObject.activeSelf || viewer.IsLoaded);
        }

        [Fact]
        public void ASiteWithoutPdfHasItsPdfTabDisabled()
        {
            using var bed = new SiteBed("HarborClinic.pdf");
            bed.Open();

            Assert.Empty(Object.FindObjectsOfType<PDFToggleButtonItemView>());
            Assert.False(Find<Toggle>("PdfTabButton").enabled);
        }
    }
}
