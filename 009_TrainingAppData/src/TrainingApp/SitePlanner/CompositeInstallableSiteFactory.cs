/*
 * Combines a site's variants into one InstallableSite. The site comes from the master entity. The
 * model path comes from the local variant when one exists, otherwise from the master.
 */
using System;
using UnityEngine;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.SitePlanner;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class CompositeInstallableSiteFactory : ICompositeInstallableEntityFactory<InstallableSite>
    {
        public InstallableSite CreateFrom(EntityVariants<InstallableSite> variants, IEntityVersions versions, IObservable<Texture> thumbnails) =>
            new InstallableSite(variants.Master.Entity, versions, thumbnails, (variants.Local ?? variants.Master).ModelPath);
    }
}
