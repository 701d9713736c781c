/*
 * Serializable translation-axis configuration with a Vector3 origin and a default range of 10. Its
 * explicit Clone returns a memberwise shallow copy, so reference-typed fields are shared with the
 * original.
 */
using System;
using Zallabex.Common;
using Zallabex.TrainingApp.Domain.Simulation;

namespace Zallabex.TrainingApp.Configuration
{
    [Serializable]
    public sealed class TranslationAxisConfiguration :
        TransformationAxisConfigurationBase<ITranslationAxis, UnityEngine.Vector3>
        , IShallowCloneable<TranslationAxisConfiguration>
        , ITranslationAxis
    {
        public TranslationAxisConfiguration()
            : base(10)
        {
        }

        TranslationAxisConfiguration IShallowCloneable<TranslationAxisConfiguration>.Clone() =>
            (TranslationAxisConfiguration)MemberwiseClone();
    }
}
