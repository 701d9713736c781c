/*
 * Assessment summary view that shows time, score against reachable points, bonus, final score
 * against maximum, and previous score. It then raises Finish or Continue.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IAssessmentSummaryView : IView
    {
        #region Public Events

        event Action Finish;
        event Action Continue;

        #endregion

        #region Public Methods

        void SetTime(Vector2 time);
        void SetScore(int score, int reachablePoints);
        void SetBonus(int bonus);
        void SetFinalScore(int finalScore, int maximumScore);
        void SetPreviousScore(int previousScore);

        #endregion
    }
}
