/*
 * Keeps assessment points per user, workflow, phase, step and sub-step in one JSON array at a
 * fixed path, and sums them back on request. Store reads every record and collects them into an
 * array. It then replaces or adds the one entry the call addresses for the current user and writes
 * the whole array back through the exporter. Retrieve reads the same records and emits the point
 * total of each record matching the current user, workflow and phase. The current user comes from
 * the session provider and is read at each call, and a failed load counts as no records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class AssessmentRepository : IAssessmentRepository
    {
        [NotNull]
        private readonly IDataLoader _loader;

        private readonly IDataExporter _exporter;

        private readonly string _path;

        private string _user;

        public AssessmentRepository([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter,
            [NotNull] ISessionProvider session, [NotNull] string path)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _path = path ?? throw new ArgumentNullException(nameof(path));

            // Subscribed before the initial read, so later session changes update the user that
            // subsequent Store and Retrieve calls match against.
            session.SessionChanged += s => _user = s.Username;
            _user = session.CurrentSession.Username;
        }

        public IObservable<Unit> Store(string workflow, string phase, string step, string subStep, float points)
        {
            // ToArray turns the stream of loaded records into one array, which is empty when
            // loading fails, so a first Store writes a file holding a single new record.
            return LoadRepository()
                .ToArray()
                .Select(a => UpdateAssessments(a, workflow, phase, step, subStep, points))
                .SelectMany(assessments => _exporter.Store(_path, assessments));
        }

        public IObservable<float> Retrieve(string workflow, string phase)
        {
            var address = new WorkflowPhaseAddress(workflow, phase) {User = _user};

            // Emits one total per matching record, and completes with no value when nothing
            // matches.
            return LoadRepository()
                .Where(address.DoesMatch)
                .Select(AccumulatePoints);
        }

        /// <summary>
        /// Null steps or sub-steps count as zero. For example, a step with sub-steps worth 1.5 and
        /// 2 plus a step with one sub-step worth 3 gives 6.5.
        /// </summary>
        private static float AccumulatePoints([NotNull] AssessmentData data)
        {
            var steps = data.Steps;
            if (steps == null) return 0f;

            return steps.Sum(s =>
            {
                var subSteps = s.SubSteps;
                if (subSteps == null) return 0f;

                return subSteps.Sum(t => t.Points);
            });
        }

        [NotNull]
        private static AssessmentStepData BuildAssessmentStep(string step)
        {
            return new AssessmentStepData {Step = step, SubSteps = new AssessmentSubStepData[0]};
        }

        [NotNull]
        private static AssessmentSubStepData BuildAssessmentSubStep(string subStep, float points)
        {
            return new AssessmentSubStepData {SubStep = subStep, Points = points};
        }

        [NotNull]
        private static IEnumerable<AssessmentStepData> UpdateAssessmentSteps([NotNull] AssessmentStepData[] steps,
            string step, string subStep, float points)
        {
            // Step names match ignoring case, and two steps matching the same name make
            // SingleOrDefault throw InvalidOperationException. An existing step is modified in
            // place rather than copied.
            var entry = steps.SingleOrDefault(s => string.Equals(s.Step, step, StringComparison.OrdinalIgnoreCase)) ??
                        BuildAssessmentStep(step);
            // Steps built here start with an empty sub-step array, so only loaded data with null
            // SubSteps reaches the throw.
            entry.SubSteps = UpdateAssessmentSubSteps(entry.SubSteps ?? throw new InvalidOperationException(), subStep,
                points).ToArray();

            // The updated step is removed from its old position and appended, so it ends up last
            // in the array.
            return steps.Where(s => !string.Equals(s.Step, step, StringComparison.OrdinalIgnoreCase))
                .Concat(new[] {entry});
        }

        [NotNull]
        private static IEnumerable<AssessmentSubStepData> UpdateAssessmentSubSteps(
            [NotNull] AssessmentSubStepData[] subSteps, string subStep, float points)
        {
            var entry = subSteps.SingleOrDefault(s =>
                            string.Equals(s.SubStep, subStep, StringComparison.OrdinalIgnoreCase)) ??
                        BuildAssessmentSubStep(subStep, points);
            // Points replace any stored value rather than adding to it: storing 3 for a sub-step
            // holding 5 leaves 3.
            entry.Points = points;          

            return subSteps.Where(s => !string.Equals(s.SubStep, subStep, StringComparison.OrdinalIgnoreCase))
                .Concat(new[] {entry});
        }

        [NotNull]
        private IEnumerable<AssessmentData> UpdateAssessments([NotNull] AssessmentData[] assessments, 
            string workflow, string phase, string step, string subStep, float points)
        {
            var address = new WorkflowPhaseAddress(workflow, phase) {User = _user};
            // A record must match the current user exactly and the workflow and phase ignoring
            // case. More than one match makes SingleOrDefault throw InvalidOperationException.
            var entry = assessments.SingleOrDefault(address.DoesMatch) ?? BuildAssessmentData(workflow, phase);
            entry.Steps = UpdateAssessmentSteps(entry.Steps ?? throw new InvalidOperationException(), step, subStep,
                points).ToArray();

            // Non-matching records keep their order and the updated record goes last.
            return assessments.Where(address.DoesNotMatch).Concat(new[] {entry});
        }

        [NotNull]
        private AssessmentData BuildAssessmentData(string workflow, string phase)
        {
            return new AssessmentData {User = _user, Workflow = workflow, Phase = phase, Steps = new AssessmentStepData[0]};
        }

        private IObservable<AssessmentData> LoadRepository()
        {
            // CatchIgnore swallows any load error and completes the stream, so a load that errors
            // behaves like one with no records.
            return _loader.LoadDataArray<AssessmentData>(_path).CatchIgnore();
        }

        private sealed class WorkflowPhaseAddress
        {
            private readonly string _workflow;

            private readonly string _phase;

            internal string User { get; set; }

            public WorkflowPhaseAddress(string workflow, string phase)
            {
                _workflow = workflow;
                _phase = phase;
            }

            internal bool DoesMatch([NotNull] AssessmentData data)
            {
                return string.Equals(data.User, User, StringComparison.Ordinal) &&
                       string.Equals(data.Workflow, _workflow, StringComparison.OrdinalIgnoreCase) &&
                       string.Equals(data.Phase, _phase, StringComparison.OrdinalIgnoreCase);
            }

            internal bool DoesNotMatch([NotNull] AssessmentData data)
            {
                return !DoesMatch(data);
            }
        }
    }
}
