using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class manages back stack of scenes.
/// </summary>
public class BackStackController : MonoBehaviour
{
    private static BackStackController _instance;

    private Stack<GameObject> menuStack;

    /// <summary>
    /// Provides instance of BackStackController.
    /// </summary>
    /// <value>The shared instance.</value>
    public static BackStackController SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access. AddComponent runs Awake at once, which stores this
                // instance and creates menuStack, so the stack exists before this returns.
                _instance = new GameObject("BackStackController").AddComponent<BackStackController>();
            }

            return _instance;
        }
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

            DontDestroyOnLoad(this.gameObject);

            menuStack = new Stack<GameObject>();
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Check if back key is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is also the Android back key. Popping never removes the last menu.
            PopScene();
        }
    }

    /// <summary>
    /// This method pushes new menu on menu stack.
    /// </summary>
    /// <param name="newMenuGO">New menu GameObject.</param>
    public void PushScene(GameObject newMenuGO)
    {
        // Only the top menu is active, because every push hides the previous top. The new menu is
        // shown and becomes the top.
        if (menuStack.Count > 0)
        {
            GameObject topMenu = menuStack.Peek();
            topMenu.SetActive(false);
        }

        newMenuGO.SetActive(true);
        menuStack.Push(newMenuGO);
    }

    /// <summary>
    /// This method removes last scene from stack.
    /// </summary>
    public void PopScene()
    {
        // Nothing happens on an empty stack or when only the root menu remains, so Back never
        // hides the root.
        if (menuStack.Count <= 0)
        {
            return;
        }

        // do not pop if there is 1 scene in stack
        if (menuStack.Count > 1)
        {
            // Pop before Peek so the menu below becomes the new top. It is reactivated because
            // PushScene hid it.
            GameObject topMenu = menuStack.Pop();
            GameObject newTopMenu = menuStack.Peek();
            topMenu.SetActive(false);
            newTopMenu.SetActive(true);
        }
        else
        {
            // only 1 scene is there in stack
        }
    }

    /// <summary>
    /// Makes provided menu scene as first in the stack.
    /// </summary>
    /// <param name="menuGO">Menu GameObject.</param>
    public void ReplaceAllWithScene(GameObject menuGO)
    {
        // Only the top needs hiding, since lower entries were already hidden when they were
        // covered.
        if (menuStack.Count > 0)
        {
            GameObject topMenu = menuStack.Peek();
            topMenu.SetActive(false);
        }
        menuGO.SetActive(true);
        menuStack.Clear();
        menuStack.Push(menuGO);
    }

    /// <summary>
    /// Replaces current scene with the new menu scene. This will not add action scene in the stack.
    /// </summary>
    /// <param name="menuGo">Menu game object.</param>
    public void Replace(GameObject menuGo)
    {
        if (menuStack.Count > 0)
        {
            GameObject topMenu = menuStack.Peek();
            topMenu.SetActive(false);
        }
        // The stack is left empty, so Back does nothing and a later PushScene will not hide
        // menuGo.
        menuStack.Clear();
        menuGo.SetActive(true);
    }
}
