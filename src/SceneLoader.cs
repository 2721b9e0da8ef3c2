/*
 * Keeps a single scene loader: a duplicate destroys its own GameObject in Awake.
 * ActivateLoadingScr starts a coroutine that loads the named scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class SceneLoader : MonoBehaviour {
    static SceneLoader instance;
    public static SceneLoader Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        if(instance == null) {
            instance = this;
        } else {
            Debug.Log("Something wierd happened. another Scene Loader created.");
            Destroy(this.gameObject);
        }
    }

    //---------------------

    public void ActivateLoadingScr(string sceneName) {
        StartCoroutine(LoadNewScene(sceneName));
    }

    IEnumerator LoadNewScene(string name) {
        AsyncOperation async = SceneManager.LoadSceneAsync(name);

        // Yields once per frame until the load reports done; nothing runs after the loop.
        while(!async.isDone) {
            yield return null;
        }
    }
}
