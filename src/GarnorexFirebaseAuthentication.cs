/*
 * Keeps one persistent object that wraps Firebase authentication. Start keeps the first instance
 * across scene loads, destroys later copies and asks the dependency checker to set up auth; each
 * scene load retries until the static isInitialized flag is set. Once set up, auth's StateChanged
 * and IdTokenChanged events are compared against a per-app record of the last known user, so
 * sign-ins and sign-outs are logged. Sign-in, account and token operations first check for auth or
 * a current user. Those with a callback answer it from a ContinueWith continuation, passing the
 * result (the task itself for deletion), or null or an empty string when they cannot run or the
 * task did not succeed. LogTask and HasTaskSuccessful are the shared task checks these
 * continuations use.
 */
using Firebase.Auth;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles Firebase authentication
/// </summary>
public class GarnorexFirebaseAuthentication : MonoBehaviour
{
    // Private singleton instance
    static GarnorexFirebaseAuthentication instance = null;

    // Firebase Authentication
    protected FirebaseAuth auth;
    /// <summary>
    /// Static, so it stays true for the whole process once InitializeFirebase has assigned auth and
    /// subscribed; until then OnSceneLoaded keeps retrying setup.
    /// </summary>
    static bool isInitialized = false;
    // Kept between state changes, so the user before each change is known and a sign-out is seen.
    Dictionary<string, FirebaseUser> userByAppName = new Dictionary<string, FirebaseUser>();

    #region Unity Methods

    public virtual void Start()
    {
        // Singleton enforcement and objet retainment
        if (instance)
        {
            // A later copy removes itself before subscribing to anything, so only the first
            // instance listens to sceneLoaded and auth events.
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // The handler stays attached for the object's lifetime, so a failed dependency check
            // is retried on each scene load.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        // Setup dependencies
        InitializeFirebaseAuthentication();
    }

    private void InitializeFirebaseAuthentication()
    {
        // The callback calls InitializeFirebase only when the status is Available; any other
        // status logs an error and leaves isInitialized false for the next scene load to retry.
        GarnorexFirebaseDependencyChecker.Instance.CheckAndFixDependenciesAsync(
            (dependencyStatus) =>
            {
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                    InitializeFirebase();
                else
                    Debug.LogError("GarnorexFirebaseAuthentication - Could not resolve all Firebase dependencies: " + dependencyStatus);
            }, 
            false
        );
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!HasInitialized())
            InitializeFirebaseAuthentication();
    }

    public static GarnorexFirebaseAuthentication GetInstance()
    {
        return instance;
    }

    public static bool HasInitialized()
    {
        return isInitialized;
    }

    void OnDestroy()
    {
        // It is required to keep the line of code below since it will try to access Firebase 
        // objects invoke its methods over an event delegation, even after the scene is destroyed. 
        if (auth != null)
        {
            // Copies destroyed in Start never set auth, so only the live instance unsubscribes
            // here.
            auth.StateChanged -= AuthStateChanged;
            auth.IdTokenChanged -= IdTokenChanged;
            auth = null;
        }
    }

    #endregion


    #region Firebase

    // Handle initialization of the necessary firebase modules
    protected void InitializeFirebase()
    {
        // The static guard keeps a second call, from a retried dependency check, from adding the
        // event handlers twice.
        if (!HasInitialized())
        {
            Debug.Log("GarnorexFirebaseAuthentication - Start Init Firebase Auth");

            // Set the authentication instance object

            auth = FirebaseAuth.DefaultInstance;
            auth.StateChanged += AuthStateChanged;
            auth.IdTokenChanged += IdTokenChanged;

            isInitialized = true;

            // Runs the handler once by hand so a user already signed in is recorded in
            // userByAppName at once. The stored user starts null, so this logs a sign-in.
            AuthStateChanged(auth, null);

            Debug.Log("GarnorexFirebaseAuthentication - End Init Firebase Auth");
        }
    }

    // Track state changes of the auth object.
    private void AuthStateChanged(object sender, System.EventArgs eventArgs)
    {
        // Events from any auth other than the stored one are ignored, and the lookup gives null
        // for an app seen for the first time.
        FirebaseAuth senderAuth = sender as FirebaseAuth;
        FirebaseUser user = null;
        if (senderAuth != null) userByAppName.TryGetValue(senderAuth.App.Name, out user);
        // Worked cases: stored null and current A logs a sign-in of A. Stored A and current null
        // logs a sign-out of A. Stored A and current B logs only the sign-in of B, because
        // signedIn is true and the sign-out line is skipped.
        if (senderAuth == auth && senderAuth.CurrentUser != user)
        {
            bool signedIn = user != senderAuth.CurrentUser && senderAuth.CurrentUser != null;
            if (!signedIn && user != null)
            {
                Debug.Log("GarnorexFirebaseAuthentication - Signed out " + user.UserId);
            }
            user = senderAuth.CurrentUser;
            // Null is stored too, so a later sign-in is seen as a change from null.
            userByAppName[senderAuth.App.Name] = user;
            if (signedIn)
            {
                Debug.Log("GarnorexFirebaseAuthentication - Signed in " + user.UserId);
            }
        }
    }

    private void IdTokenChanged(object sender, System.EventArgs eventArgs)
    {
        FirebaseAuth senderAuth = sender as FirebaseAuth;
        if (senderAuth == auth && senderAuth.CurrentUser != null)
        {
            // false is the forceRefresh argument, so a cached token may be returned; only its
            // first eight characters are logged.
            senderAuth.CurrentUser.TokenAsync(false).ContinueWith(
              task =>
              {
                  if (HasTaskSuccessful(task))
                      Debug.Log(String.Format("Token[0:8] = {0}", task.Result.Substring(0, 8)));
                  else
                      LogTask(task, "IdTokenRefresh");
              });
        }
    }

    /// <summary>
    /// The callback gets null when auth is not set up or the sign-in fails, otherwise the task
    /// result. It may run off Unity's main thread.
    /// </summary>
    public void SigninWithFacebook(string accessToken, Action<SignInResult> signInCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Attempting to sign in as with Facebook ...");

        Credential credential = FacebookAuthProvider.GetCredential(accessToken);

        // Null auth means setup has not finished. The else branch then answers at once on the
        // calling thread, unlike the continuation.
        if (auth != null)
        {
            auth.SignInAndRetrieveDataWithCredentialAsync(credential).ContinueWith(task =>
            {
                LogTask(task, "FacebookSignIn");
                signInCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Authentication instance is not initialized!");
            signInCallback(null);
        }
    }

    // Create e-mail user
    public void CreateUserWithEmailAsync(string email, string password, Action<FirebaseUser> createCallback)
    {
        Debug.Log(String.Format("GarnorexFirebaseAuthentication - Attempting to create user {0}...", email));

        if (auth != null)
        {
            auth.CreateUserWithEmailAndPasswordAsync(email, password).ContinueWith(task =>
            {
                LogTask(task, "User Creation with Email");

                // If successful, also update the user profile
                if (HasTaskSuccessful(task))
                {
                    // The profile update is started without waiting and acts on auth.CurrentUser
                    // rather than on newUser itself, passing back the new user's own DisplayName.
                    // createCallback may run before that update ends.
                    FirebaseUser newUser = task.Result;
                    UpdateUserProfileAsync(newUser.DisplayName);
                }

                createCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Authentication instance is not initialized!");
            createCallback(null);
        }
    }

    // Sign in as e-mail user
    public void SigninWithEmailAsync(string email, string password, Action<SignInResult> emailCallback)
    {
        Debug.Log(String.Format("GarnorexFirebaseAuthentication - Attempting to sign in as {0}...", email));

        Credential credential = EmailAuthProvider.GetCredential(email, password);

        if (auth != null)
        {
            // The same credential sign-in call as the Facebook path; only the provider that builds
            // the credential differs.
            auth.SignInAndRetrieveDataWithCredentialAsync(credential).ContinueWith(task =>
            {
                LogTask(task, "EMail SignIn");
                emailCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Authentication instance is not initialized!");
            emailCallback(null);
        }
    }

    // Sign in as anonymous user
    public void SigninAnonymouslyAsync(Action<FirebaseUser> signinCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Attempting to sign anonymously...");

        if (auth != null)
        {
            // Unlike the credential sign-ins, this callback receives a FirebaseUser rather than a
            // SignInResult.
            auth.SignInAnonymouslyAsync().ContinueWith(task =>
            {
                LogTask(task, "SigninAnonymous");
                signinCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Authentication instance is not initialized!");
            signinCallback(null);
        }
    }

    // Links an email account to another type of account
    protected void LinkWithEmailCredentialAsync(string email, string password, Action<SignInResult> linkCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Attempting to link credential to user...");

        // Linking and reauthentication both act on auth.CurrentUser, so both require HasUserInfo;
        // with no user the callback gets null at once.
        if (HasUserInfo())
        {
            Credential credential = EmailAuthProvider.GetCredential(email, password);

            auth.CurrentUser.LinkAndRetrieveDataWithCredentialAsync(credential).ContinueWith(task =>
            {
                LogTask(task, "LinkCredential");
                linkCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("Not signed in, unable to link credential to user.");
            linkCallback(null);
        }
    }

    // Link reauthentication to the user
    protected void ReauthenticateAsync(string email, string password, Action<SignInResult> reauthenticateCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Reauthenticating...");

        if (HasUserInfo())
        {
            Credential credential = EmailAuthProvider.GetCredential(email, password);

            auth.CurrentUser.ReauthenticateAndRetrieveDataAsync(credential).ContinueWith(task =>
            {
                LogTask(task, "Reauthentication");
                reauthenticateCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Not signed in, unable to reauthenticate user.");
            reauthenticateCallback(null);
        }
    }

    // Reload user from remote database
    public void ReloadUser()
    {
        Debug.Log("GarnorexFirebaseAuthentication - Reload User Data");

        // The outcome is only logged, so callers get no signal when the reload has finished.
        if (HasUserInfo())
        {
            auth.CurrentUser.ReloadAsync().ContinueWith(task =>
            {
                LogTask(task, "ReloadUser");
            });
        }
        else
        {
            Debug.Log("GarnorexFirebaseAuthentication - Not signed in, unable to reload user.");
        }
    }

    // Update user profile
    public void UpdateUserProfileAsync(string newDisplayName = null)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Updating user profile");

        if (HasUserInfo())
        {
            // PhotoUrl is copied from the current user, so this call only sets the display name.
            auth.CurrentUser.UpdateUserProfileAsync(new UserProfile
            {
                DisplayName = newDisplayName,
                PhotoUrl = auth.CurrentUser.PhotoUrl,
            }).ContinueWith(task =>
            {
                LogTask(task, "UpdateUserProfile");
            });
        }
        else
        {
            Debug.Log("GarnorexFirebaseAuthentication - Not signed in, unable to update user profile");
        }
    }

    // Get user token asyonchronously
    public void GetUserToken(Action<string> tokenCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Fetching user token");

        // Callers get an empty string rather than null when no one is signed in or the fetch fails.
        if (HasUserInfo())
        {
            auth.CurrentUser.TokenAsync(false).ContinueWith(task =>
            {
                LogTask(task, "UserTokenFetch");
                tokenCallback(HasTaskSuccessful(task) ? task.Result : string.Empty);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Not signed in, unable to get token.");
            tokenCallback(string.Empty);
        }
    }

    // Get user information
    public FirebaseUser GetUserInfo()
    {
        // Returns the live CurrentUser reference, or null with an error log when auth is missing
        // or no one is signed in.
        if (HasUserInfo())
            return auth.CurrentUser;

        Debug.LogError("GarnorexFirebaseAuthentication - Not signed in, unable to get info.");
        return null;
    }

    public void SignOut()
    {
        // With no auth or no current user the call does nothing. A real sign-out raises
        // StateChanged, which AuthStateChanged logs as a sign-out.
        if (HasUserInfo())
        {
            Debug.Log("GarnorexFirebaseAuthentication - Signing out...");
            auth.SignOut();
            Debug.Log("GarnorexFirebaseAuthentication - Signed out!");
        }
    }

    public bool HasUserInfo()
    {
        // The shared precondition for the user operations: both auth and a current user must
        // exist.
        return auth != null && auth.CurrentUser != null;
    }

    // Delink email credential so that the current user is left with the other credential
    protected void UnlinkEmailAsync(string email, string password, Action<FirebaseUser> unlinkCallback)
    {
        Debug.Log("GarnorexFirebaseAuthentication - Unlinking email credential");

        if (HasUserInfo())
        {
            // Only the credential's Provider is passed on, so email and password pick the email
            // provider but are not checked against the account.
            Credential emailCredential = EmailAuthProvider.GetCredential(email, password);

            auth.CurrentUser.UnlinkAsync(emailCredential.Provider).ContinueWith(task =>
            {
                LogTask(task, "Unlinking");
                unlinkCallback(HasTaskSuccessful(task) ? task.Result : null);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Not signed in, unable to get info.");
            unlinkCallback(null);
        }
    }

    // Delete the remote user instance
    protected void DeleteUserAsync(Action<Task> deleteCallback)
    {
        if (HasUserInfo())
        {
            Debug.Log(String.Format("GarnorexFirebaseAuthentication - Attempting to delete user {0}...", auth.CurrentUser.UserId));

            // The callback receives the raw task, so callers check success themselves. With no
            // user it receives null instead of a task.
            auth.CurrentUser.DeleteAsync().ContinueWith(task =>
            {
                LogTask(task, "DeleteUser");
                deleteCallback(task);
            });
        }
        else
        {
            Debug.LogError("GarnorexFirebaseAuthentication - Firebase - DeleteUser failed. No current user has found.");
            deleteCallback(null);
        }
    }

    protected void SendPasswordResetEmail(string email)
    {
        // With no auth nothing is sent or logged, and there is no callback in either case.
        if (auth != null)
        {
            auth.SendPasswordResetEmailAsync(email).ContinueWith((authTask) =>
            {
                LogTask(authTask, "Send Password Reset Email");
            });
        }
    }

    protected void LogTask(Task task, string operation)
    {
        // Order matters: IsCompleted is also true for canceled and faulted tasks, so those are
        // tested first and the last branch means success.
        if (task.IsCanceled)
        {
            Debug.Log("GarnorexFirebaseAuthentication - " + operation + " canceled.");
        }
        else if (task.IsFaulted)
        {
            Debug.LogError("GarnorexFirebaseAuthentication - " + operation + " encounted an error.");
            // Flatten unwraps nested AggregateExceptions so each underlying error is logged on its
            // own line. FirebaseException codes are shown by their AuthError name.
            foreach (Exception exception in task.Exception.Flatten().InnerExceptions)
            {
                string authErrorCode = "";
                Firebase.FirebaseException firebaseEx = exception as Firebase.FirebaseException;
                if (firebaseEx != null)
                {
                    authErrorCode = String.Format("AuthError.{0}: ",
                      ((Firebase.Auth.AuthError)firebaseEx.ErrorCode).ToString());
                }
                Debug.Log(authErrorCode + exception.ToString());
            }
        }
        else if (task.IsCompleted)
        {
            Debug.Log("GarnorexFirebaseAuthentication - " + operation + " completed");
        }
    }

    public bool HasTaskSuccessful(Task task)
    {
        // IsCompleted alone is true for canceled and faulted tasks too, so the other flags and the
        // exception are checked as well.
        return task.IsCompleted && !task.IsCanceled && !task.IsFaulted && task.Exception == null;
    }

    #endregion

}
