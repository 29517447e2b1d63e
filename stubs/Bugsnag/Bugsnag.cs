// Stand-in for the Bugsnag crash reporter for Unity: the notifier is a component of the scene; it
// keeps what the game tells it (where to report, the release stage, tabs of metadata, breadcrumbs)
// and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
    private static readonly Dictionary<string, Dictionary<string, string>> tabs = new Dictionary<string, Dictionary<string, string>>();
    private static readonly List<string> breadcrumbs = new List<string>();

    /// <summary>True once a notifier has started in the scene.</summary>
    public static bool isInitialized { get; private set; }

    /// <summary>Where reports would be sent.</summary>
    public static string NotifyUrl { get; set; }

    /// <summary>The stage reports would be filed under, such as "production".</summary>
    public static string ReleaseStage { get; set; }

    /// <summary>The metadata reports would carry: tab name to attribute to value.</summary>
    public static IReadOnlyDictionary<string, Dictionary<string, string>> Tabs
    {
        get { return tabs; }
    }

    /// <summary>The breadcrumbs reports would carry, in order.</summary>
    public static IReadOnlyList<string> Breadcrumbs
    {
        get { return breadcrumbs; }
    }

    public static void AddToTab(string tabName, string attributeName, string attributeValue)
    {
        if (!tabs.ContainsKey(tabName))
        {
            tabs[tabName] = new Dictionary<string, string>();
        }
        tabs[tabName][attributeName] = attributeValue;
    }

    public static void LeaveBreadcrumb(string breadcrumb)
    {
        breadcrumbs.Add(breadcrumb);
    }

    private void Awake()
    {
        isInitialized = true;
    }
}
