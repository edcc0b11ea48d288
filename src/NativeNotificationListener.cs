/*
 * Sets PanelFreeGift.RequestShow whenever a native notification is clicked. With debug on, it also
 * logs the field count and each key and value that are not null. It subscribes to
 * NativeNotificationAgent.OnNotificationClicked while enabled and unsubscribes when disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NativeNotificationListener : MonoBehaviour
{
    public bool debug = true;

    /// <summary>
    /// Static, so every listener shares this flag; Awake passes it to the agent by reference.
    /// </summary>
    private static bool _instanceFound = false;
    private void Awake()
    {
        NativeNotificationAgent.RetainGameObject(ref _instanceFound, gameObject);
    }

    private void OnEnable()
    {
        NativeNotificationAgent.OnNotificationClicked += OnNotificationClicked;
    }

    private void OnDisable()
    {
        NativeNotificationAgent.OnNotificationClicked -= OnNotificationClicked;
    }

    private void OnNotificationClicked(Dictionary<string, string> notification)
    {
		PanelFreeGift.RequestShow = true;

        if(debug)
        {
            Debug.Log(GetType().ToString() + "::OnNotificationClicked fired. notification.fields -> " + notification.Count);
            // The keys are copied into a list before the loop walks them.
            List<string> keys = new List<string>(notification.Keys);
            keys.ForEach(delegate(string key)
            {
                if(key != null)
                {
                    string val = notification[key];
                    if(val != null)
                        Debug.Log("notification[\"" + key + "\"] -> " + val);
                }
            });

        }
    }

}
