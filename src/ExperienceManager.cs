/*
 * Reports experience progress as a fraction and a level, treating a full bar as the start of the
 * next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExperienceManager : MonoBehaviour
{
    private float experiencePoints;

    private float experiencePercentage;

    private int level;

    private int levelUp;
    public int LevelUp
    {
        get { return levelUp; }
        set { levelUp = value; }
    }

    private float increaseAmount = 1.75f;

    /// <summary>
    /// A value of 1 or more reads as 0 here while GetExperienceLevel returns level + 1, so the pair
    /// always describes the same state.
    /// </summary>
    public float GetExperiencePercentage ()
    {
        if (experiencePercentage >= 1f)
        {
            return 0f;
        }
        else
        {
            return experiencePercentage;
        }
    }

    public int GetExperienceLevel ()
    {
        if (experiencePercentage >= 1f)
        {
            return level + 1;
        }
        else
        {
            return level;
        }
    }
}
