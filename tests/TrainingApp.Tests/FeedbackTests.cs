using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Zallabex.ALRAREL.Components;
using Zallabex.TrainingApp.Domain;
using Xunit;
using static TrainingApp.Tests.WorkflowScene;

namespace TrainingApp.Tests
{
    /// <summary>Feedback asked for: a rating and an explanation of it sent, or the request rejected.</summary>
    [Collection("Engine")]
    public sealed class FeedbackTests
    {
        [Fact]
        public void ARequestShowsTheRatingsWithTheirExplanationsAndIsRejectedOrSent()
        {
            using var scene = new WorkflowScene(new[] { new[] { "image1" } });
            var request = scene.Resolve<IFeedbackRequestService>();
            request.GatherFeedback();
            Engine.RunFor(0.5f);
            Click("CancelButton");
            request.GatherFeedback();
            Engine.RunFor(0.5f);

            var ratings = Object.FindObjectsOfType<SwitchItem>().OrderBy(i => i.transform.GetSiblingIndex()).ToArray();
            var captions = ratings.Select(i => i.GetComponentInChildren<UnityEngine.UI.Text>().text).ToArray();
            Click(ratings[0]);
            var explanations = Find<DropdownControl>("Explanations");
            Click(explanations);
            var offered = explanations.Items.Select(i => i.GetComponentInChildren<UnityEngine.UI.Text>().text).ToArray();
            Click(explanations.Items.ElementAt(1));
            Click("SendButton");

            Assert.Equal(new[] { "Poor", "Good" }, captions);
            Assert.Equal(new[] { "Too long", "Unclear", "Other" }, offered);
            Assert.Equal(new[] { "rejected", "1 Unclear" }, scene.Feedback);
            Assert.False(Active("FeedbackDialog"));
        }
    }
}
