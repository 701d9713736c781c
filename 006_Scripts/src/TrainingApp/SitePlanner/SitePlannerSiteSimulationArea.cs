/*
 * Tests whether a screen point falls inside the site simulation view's rectangle, using its
 * bottom-left and top-right world corners.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SitePlannerSiteSimulationArea
    {
        private readonly SiteSimulationView _siteSimulationView;

        public SitePlannerSiteSimulationArea([NotNull] SiteSimulationView siteSimulationView)
        {
            _siteSimulationView = siteSimulationView ?? throw new ArgumentNullException(nameof(siteSimulationView));
        }

        public bool IsTouchPositionInsideSiteSimulationArea(Vector2 position)
        {
            var simulationViewScreenBounds = _siteSimulationView.GetSiteSimulationViewRectBounds();
            // In GetWorldCorners order, index 0 is bottom-left and index 2 is top-right. Points on
            // an edge count as inside. With corners (100,50) and (500,350), the point (500,200) is
            // inside and (501,200) is not.
            var minX = simulationViewScreenBounds[0].x;
            var minY = simulationViewScreenBounds[0].y;
            var maxX = simulationViewScreenBounds[2].x;
            var maxY = simulationViewScreenBounds[2].y;

            if (position.x < minX || position.x > maxX)
            {
                return false;
            }

            if (position.y < minY || position.y > maxY)
            {
                return false;
            }
            
            return true;
        }
    }
}
