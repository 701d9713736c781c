/*
 * Builds a JSON string holding the current session user's email and today's local date. The
 * session provider must be injected before any call; if it is missing, GetActiveUserEmail throws
 * before any JSON is built.
 */
using System;
using Zallabex.TrainingApp.Domain;
using UnityEngine;
using Zenject;
using JetBrains.Annotations;


namespace Zallabex.TrainingApp.Data
{
    public class AWSSNSCustomUserData
    {
        [Inject, NotNull]
        private ISessionProvider sessionProvider;

        public string GetSNSCusomtUserDataJSON()
        {
            return JsonUtility.ToJson(
                new EndPointCustomData()
                {
                    Email = GetActiveUserEmail(),
                    LastLogin = GetDate()
                });
        }

        public string GetActiveUserEmail()
        {
            if (sessionProvider == null)
            {
                throw new ArgumentNullException("sessionProvider");
            }
            else
            {
                return sessionProvider.CurrentSession.UserInformation.EMail;
            }
        }

        public string GetDate()
        {
            // Uses the local clock, not UTC, and keeps only the day as a four-digit year,
            // two-digit month and two-digit day joined by dashes.
            return DateTime.Now.Date.ToString("yyyy-MM-dd");
        }
    }

    [Serializable]
    public class EndPointCustomData
    {
        public string Email;
        public string LastLogin;
    }
}
