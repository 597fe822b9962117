// Stand-in for the Firebase App's dependency check result.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }
}
