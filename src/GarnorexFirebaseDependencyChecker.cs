/*
 * Keeps the last status from Firebase's check, plus a multicast delegate of the callers waiting on
 * the running check. When the check finishes, its continuation stores the status, clears the flag
 * and hands the status to every waiting caller at once.
 */
using System;
using Firebase;

/// <summary>
/// Runs Firebase's dependency check once and gives its answer to every caller, including those
/// that ask while it runs.
/// </summary>
public class GarnorexFirebaseDependencyChecker
{
    private static GarnorexFirebaseDependencyChecker instance;
    private DependencyStatus? status;
    private bool isChecking;
    private Action<DependencyStatus> waitingCallers;

    public static GarnorexFirebaseDependencyChecker Instance => instance ?? (instance = new GarnorexFirebaseDependencyChecker());

    public void CheckAndFixDependenciesAsync(Action<DependencyStatus> onResult, bool checkAgain)
    {
        // With checkAgain set, the stored answer is skipped and the caller joins the running check
        // or starts a new one.
        if (status.HasValue && !checkAgain)
        {
            onResult(status.Value);
            return;
        }
        // Callers are combined into one delegate, so a caller that asks twice is called twice.
        waitingCallers += onResult;
        if (isChecking)
        {
            return;
        }
        isChecking = true;
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            status = task.Result;
            isChecking = false;
            // The waiting callers are taken and cleared before they are called, so a callback that
            // asks again starts a fresh wait.
            Action<DependencyStatus> callers = waitingCallers;
            waitingCallers = null;
            callers(status.Value);
        });
    }
}
