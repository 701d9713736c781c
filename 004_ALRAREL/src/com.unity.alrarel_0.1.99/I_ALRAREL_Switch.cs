/*
 * Declares a switch contract on top of the shared element interface: a list of string options with
 * optional sprites, per-option disabling, and listeners that take an int and a string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_Switch : I_ALRAREL_Element
    {
        void AddListener(UnityAction<int, string> action);
        void RemoveListener(UnityAction<int, string> action);
        void RemoveAllListeners();

        /// <summary>
        /// One SetValue overload selects an option by its text and the other by its integer index.
        /// Both default ignoreListeners to false.
        /// </summary>
        void SetValue(string text, bool ignoreListeners = false);
        void SetValue(int index, bool ignoreListeners = false);
        /// <summary>
        /// The sprites list defaults to null, so a caller can pass only the names.
        /// </summary>
        void SetOptions(List<string> names, List<Sprite> sprites = null);
        void SetDisabled(List<bool> index);
        void SetDisabledAll(bool disabled);
        int GetValue();
        List<string> GetNames();
    }
}
