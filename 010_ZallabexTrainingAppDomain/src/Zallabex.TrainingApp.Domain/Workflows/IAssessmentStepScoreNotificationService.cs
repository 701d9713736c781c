/*
 * Publishes an integer score through ScoreChanged whenever an assessment step's score changes.
 */
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IAssessmentStepScoreNotificationService
    {
        event Action<int> ScoreChanged;
    }
}
