/*
 * Declares a user identifier contract on top of the shared element interface. It pairs setters and
 * getters for name, info text, unauthenticated text, image and initials with button, disabled and
 * unauthenticated flags, a Click method and parameterless listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_UserIdentifier : I_ALRAREL_Element
    {
        void SetName(string name);
        string GetName();
        void SetInfoText(string info);
        string GetInfoText();
        void SetUnauthenticatedText(string unauthenticatedLabel);
        string GetUnauthenticatedText();
        void SetImage(Sprite image);
        Sprite GetImage();
        /// <summary>
        /// showUnauthenticatedLabel is optional and defaults to false.
        /// </summary>
        void SetUnauthenticated(bool unauthenticated, bool showUnauthenticatedLabel = false);
        bool IsUnauthenticated();
        void SetInitials(string initials);
        string GetInitials();
        void SetIsButton(bool isButton);
        bool IsButton();
        void SetDisabled(bool interactabel);
        bool IsDisabled();
        /// <summary>
        /// Click takes no arguments and returns nothing.
        /// </summary>
        void Click();

        /// <summary>
        /// All three listener members work with parameterless UnityAction callbacks.
        /// RemoveAllListeners takes no argument.
        /// </summary>
        void AddListener(UnityAction action);
        void RemoveListener(UnityAction action);
        void RemoveAllListeners();
    }
}
