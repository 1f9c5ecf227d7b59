using UnityEngine;
using System;
using System.Reflection;
using UnityEngine.UI;
 
/// <summary>
/// Displays the build date with the attached text label.
/// </summary>
/// <remarks>
/// Requires that the <c>Text</c> component is attached to the game object,
/// otherwise none of this will work.
/// </remarks>
[RequireComponent(typeof(Text))]
public class BuildDate : MonoBehaviour
{
    #region Static Fields
 
    /// <summary>
    /// Holds the global instance of this class.
    /// </summary>
    /// <remarks>
    /// Used during the <see cref="Awake"/> and <see cref="OnShow"/> methods to assign values to the text component.
    /// </remarks>
    public static BuildDate instance { get; private set; }
 
    #endregion
 
    #region Editor Fields
 
    /// <summary>
    /// Date/time format.
    /// </summary>
    [Tooltip("Date/time format.")]
    public string format = "g";
 
    #endregion
 
    #region Unity Messages
 
    /// <summary>
    /// The Unity <c>Awake</c> method.
    /// </summary>
    /// <remarks>
    /// This method is called by Unity upon the activation of scene that contains a game object that has this
    /// script attached. This method is only called once.
    /// </remarks>
    void Awake()
    {
        // The last Awake wins if more than one label exists.
        instance = this;
    }
 
    #endregion
 
    #region Methods
 
    /// <summary>
    /// Updates the text of the label with the build date and time.
    /// </summary>
    public void OnShow()
    {
        // Nothing here calls this. The text stays unchanged until OnShow is invoked.
        GetComponent<Text>().text = ToString(format);
    }
 
    /// <summary>
    /// Gets the basic version information.
    /// </summary>
    /// <returns>The basic version information.</returns>
    public static System.Version Version()
    {
        return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
    }
 
    /// <summary>
    /// Gets the build date from the basic version information.
    /// </summary>
    /// <returns>The build date.</returns>
    public static DateTime Date()
    {
        System.Version version = Version();
 
        DateTime startOfTime = new DateTime(2000, 1, 1, 0, 0, 0);
 
        // Seconds above 59 carry into larger units. Revision 21600 gives 43,200 s, which is 12:00
        // on day Build.
        TimeSpan dayOffset = new TimeSpan(version.Build, 0, 0, version.Revision * 2);
 
        DateTime buildDate = startOfTime.Add(dayOffset);
 
        return buildDate;
    }
 
    /// <summary>
    /// Gets the build date as a <c>string</c>.
    /// </summary>
    /// <param name="format">Date/time format to use, can be <c>null</c>.</param>
    /// <returns>The build date as a <c>string</c>.</returns>
    public static string ToString(string format = null)
    {
        // A null format gives DateTime's default string.
        return Date().ToString(format);
    }
 
    #endregion
}
