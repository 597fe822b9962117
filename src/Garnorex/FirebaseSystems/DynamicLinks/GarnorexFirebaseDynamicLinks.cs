using System;
using RestSharp.Contrib;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Garnorex.FirebaseSystems.DynamicLinks
{
    /// <summary>
    /// Scene singleton that stores the referrer from incoming invite links and builds invite links
    /// that carry the current user's ID.
    /// </summary>
    public class GarnorexFirebaseDynamicLinks : MonoBehaviour
    {
        public static GarnorexFirebaseDynamicLinks Instance;

        // Maximum size of log display.
        private const int kMaxLogSize = 16382;

        // URL prefix of the Firebase Dynamic Links domain used to build invite links.
        [Tooltip("Firebase Project -> Dynamic Links -> URL Prefix")]
        public string kDynamicLinksDomain = "links.example";

        // Placeholder domain; link shortening is refused while kDynamicLinksDomain still holds it.
        private const string kInvalidDynamicLinksDomain = "THIS_IS_AN_INVALID_DOMAIN";

        // The error message shown when the above kInvalidDynamicLinksDomain is not replaced
        // with a valid domain.
        private const string kDynamicLinksDomainInvalidError =
          "kDynamicLinksDomain is not valid, link shortening will fail.\n" +
          "To resolve this:\n" +
          "* Goto the Firebase console https://firebase.google.com/console/\n" +
          "* Click on the Dynamic Links tab\n" +
          "* Copy the domain e.g x20yz.app.goo.gl\n" +
          "* Replace the value of kDynamicLinksDomain with the copied domain.\n";

        private string logText = String.Empty;

        public bool firebaseInitialized = false;

        public void Awake ()
        {
            // The first instance stays; any later copy destroys its whole GameObject.
            if (Instance)
            {
                Destroy (this.gameObject);
            }
            else
            {
                Instance = this;
            }
        }

        public virtual void Start()
        {
            Debug.Log("Firebase: Start Firebase initialization.");
            
            // Check that all of the necessary dependencies for firebase are present on the system.
            GarnorexFirebaseDependencyChecker.Instance.CheckAndFixDependenciesAsync(
                (dependencyStatus) => 
                {
                    // The link listener is attached only when dependencies are available;
                    // otherwise firebaseInitialized stays false and no links are received.
                    if (dependencyStatus == Firebase.DependencyStatus.Available) 
                    {
                        // Initialize Firebase
                        InitializeFirebase();
                    }
                    else 
                    {
                        Debug.LogError("Firebase: Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                },
                false
            );
        }

        void InitializeFirebase() 
        {
            // Dynamic Links are received through this event.
            Firebase.DynamicLinks.DynamicLinks.DynamicLinkReceived += OnDynamicLink;
            firebaseInitialized = true;
        }

        private void OnDestroy()
        {
            // DynamicLinkReceived is static, so the handler must be removed before this object is
            // gone.
            Firebase.DynamicLinks.DynamicLinks.DynamicLinkReceived -= OnDynamicLink;    
        }

        // Reads the referrer id from a received dynamic link and stores it.
        void OnDynamicLink(object sender, System.EventArgs args)
        {
            var dynamicLinkEventArgs = args as Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs;
            Debug.Log(String.Format("Received dynamic link {0}", dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString));

            Uri uri = null;
            if (dynamicLinkEventArgs.ReceivedDynamicLink != null)
            {
                uri = dynamicLinkEventArgs.ReceivedDynamicLink.Url;
            }
            // "invitedby" is the query key that CreateDynamicLinkComponents fills with the
            // sender's Firebase user ID.
            string referrerID = HttpUtility.ParseQueryString(uri.Query).Get ("invitedby");

            if (uri != null && (!string.IsNullOrEmpty (referrerID)))
            {
                Debug.Log("GarnorexFirebaseDynamicLinks - Referrer Id: " + referrerID);

                if (CommonDataManager.Instance == null)
                {
                    Debug.Log("GarnorexFirebaseDynamicLinks - CommonDataManager instance is null");
                }

                if (CommonDataManager.Instance.CommonProgressInfo == null)
                {
                    Debug.Log("GarnorexFirebaseDynamicLinks - CommonProgressInfo is null");
                }

                // Replaces any earlier referrer and is saved straight away, so the last link
                // received wins.
                CommonDataManager.Instance.CommonProgressInfo.ReferrerID = referrerID;

                Debug.Log("GarnorexFirebaseDynamicLinks - Save Common Progress Info");

                SaveManager.SaveProgressInfo (CommonDataManager.Instance.CommonProgressInfo);

                // Marks this install and user as coming from a referral.
                Garnorex.Analytics.AnalyticsBroadcaster.LogCustomEvent("Install_Source", "Referral", 1, null);
                Garnorex.Analytics.AnalyticsBroadcaster.SetUserProperty("Customer_Segment", "Referral");
            }
        }

        // Returns the components of an invite link carrying the current user's id.
        Firebase.DynamicLinks.DynamicLinkComponents CreateDynamicLinkComponents() 
        {
            string packageName = Application.identifier;

            string firebaseAuthID;

            // Without a Firebase user there is no ID to embed, so this returns null and callers
            // must handle it.
            if (GarnorexFirebaseAuthentication.GetInstance().HasUserInfo())
            {
                Firebase.Auth.FirebaseUser userInfo = GarnorexFirebaseAuthentication.GetInstance().GetUserInfo();
                firebaseAuthID = userInfo.UserId;
            }
            else
            {
                Debug.Log ("Garnorex Dynamic Links: Could not get user firebase authentication id.");
                return null;
            }

            // The link opens the app with the sender's ID. If the app is not installed, the
            // fallback URLs send iOS and Android users to the store, and the app version must be
            // at least 1.
            Firebase.DynamicLinks.DynamicLinkComponents components = new Firebase.DynamicLinks.DynamicLinkComponents(new Uri("https://app.example/?invitedby=" + firebaseAuthID), kDynamicLinksDomain) {
          GoogleAnalyticsParameters = new Firebase.DynamicLinks.GoogleAnalyticsParameters {
            Source = "KebabWorld",
            Medium = "NativeShare",
            Campaign = "Referral",
            Term = "FriendsInvite",
            Content = "FirstMessage",
          },
          IOSParameters = new Firebase.DynamicLinks.IOSParameters(packageName) {
              FallbackUrl = new Uri("https://itunes.apple.com/app/kebab-world-cooking-game/idYOUR_APP_STORE_ID"),
            CustomScheme = "com.garnorexgames.cookinggame",
            MinimumVersion = "1",
            IPadBundleId = packageName,
            IPadFallbackUrl = new Uri("https://itunes.apple.com/app/kebab-world-cooking-game/idYOUR_APP_STORE_ID"),
          },
          ITunesConnectAnalyticsParameters = new Firebase.DynamicLinks.ITunesConnectAnalyticsParameters {
            CampaignToken = "Referral",
            ProviderToken = "YOUR_PROVIDER_TOKEN"
          },
          AndroidParameters = new Firebase.DynamicLinks.AndroidParameters(packageName) {
            FallbackUrl = new Uri("https://play.google.com/store/apps/details?id=com.garnorexgames.cookinggame"),
            MinimumVersion = 1
          },
          SocialMetaTagParameters = new Firebase.DynamicLinks.SocialMetaTagParameters {
            // Title, Description, and ImageUrl values were all set in code.
              Title = I2.Loc.LocalizationManager.GetTranslation ("Map01Slogan"),
              Description = I2.Loc.LocalizationManager.GetTranslation ("KebabWorldDescription_1"),
              ImageUrl = new Uri("http://assets.example/assetbundle/FirebaseInvitePageFiles/kebabWorldBadge.png")
          },
        };
            return components;
        }

        // Returns a long dynamic link to be displayed.
        public Uri CreateAndDisplayLongLink() 
        {
            // Without a signed-in Firebase user the components are null, and so is the link.
            Uri longLink = CreateDynamicLinkComponents()?.LongDynamicLink;

            Debug.Log(String.Format("Long dynamic link {0}", longLink));
            
            return longLink;
        }

        // Creates a short dynamic link with the default suffix and displays it.
        public Task<Firebase.DynamicLinks.ShortDynamicLink> CreateAndDisplayShortLinkAsync() 
        {
            // Default options use Firebase's standard suffix length.
            return CreateAndDisplayShortLinkAsync(new Firebase.DynamicLinks.DynamicLinkOptions());
        }

        // Create a short dynamic link with an unguessable suffix and display it.
        public Task<Firebase.DynamicLinks.ShortDynamicLink> CreateAndDisplayUnguessableShortLinkAsync() 
        {
            // An unguessable path gives a longer suffix that is hard to enumerate.
            return CreateAndDisplayShortLinkAsync(new Firebase.DynamicLinks.DynamicLinkOptions {
                PathLength = Firebase.DynamicLinks.DynamicLinkPathLength.Unguessable
            });
        }

        // Creates a short dynamic link with the given options and displays it.
        Task<Firebase.DynamicLinks.ShortDynamicLink> CreateAndDisplayShortLinkAsync(Firebase.DynamicLinks.DynamicLinkOptions options) 
        {
            // Check against the invalid domain, and log an error that the domain must be changed if it is not.
            if (kDynamicLinksDomain == kInvalidDynamicLinksDomain)
            {
                // A placeholder domain yields an already faulted task rather than an exception, so
                // callers see the error through the task.
                Debug.Log(kDynamicLinksDomainInvalidError);
                var tcs = new TaskCompletionSource<Firebase.DynamicLinks.ShortDynamicLink>();
                tcs.TrySetException(new Exception(kDynamicLinksDomainInvalidError));
                return tcs.Task;
            }

            // Get the components that describe the dynamic link behavior, which can be 
            // subsequently shortened.
            Firebase.DynamicLinks.DynamicLinkComponents components = CreateDynamicLinkComponents();
            if (components == null) 
            {
                // This returns null rather than a task when no user is signed in, so callers must
                // check before awaiting.
                return null;
            }

            // After logging, reading task.Result on a cancelled or faulted task rethrows, so the
            // returned task faults as well.
            return Firebase.DynamicLinks.DynamicLinks.GetShortLinkAsync(components, options).ContinueWith((task) => {
                // If the process was canceled or failed in the middle, error info will be available.
                if (task.IsCanceled) 
                {
                    Debug.Log("Short link creation canceled");
                } 
                else if (task.IsFaulted) 
                {
                    Debug.Log(String.Format("Short link creation failed {0}", task.Exception.ToString()));
                }
                else 
                {
                    Firebase.DynamicLinks.ShortDynamicLink link = task.Result;
                    Debug.Log(String.Format("Generated short link {0}", link.Url));

                    List<string> warnings =
                        new List<string>(link.Warnings);
                    // Warnings from a successful shortening are logged only and do not affect the
                    // result.
                    if (warnings.Count > 0) 
                    {
                        Debug.Log("Warnings:");
                        foreach (var warning in warnings) 
                        {
                            Debug.Log(String.Format("  {0}", warning));
                        }
                    }
                }
                return task.Result;
            });
        }
    }
}
