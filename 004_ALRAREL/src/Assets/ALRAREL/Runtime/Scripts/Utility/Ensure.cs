/*
 * Null check used across the UI scripts: a null argument is first written to the Unity console
 * with Debug.LogException, then thrown as an ArgumentNullException.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

internal static class Ensure
{
    [ContractAnnotation("halt <= argument:null")]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void ArgumentNotNull(object argument, [InvokerParameterName] string argumentName)
    {
        if (argument == null)
        {
            ArgumentNullException ex = new ArgumentNullException(argumentName);
            Debug.LogException(ex);
            throw ex;
        }
    }
}
