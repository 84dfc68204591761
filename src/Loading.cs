/*
 * Scales the splash sprite on both axes to the main camera's width, then loads the scene at build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    public SpriteRenderer splashScreen;

    private void Start() {
        Vector2 cameraSize = Camera.main.GetSize();
        splashScreen.transform.localScale = new Vector3( cameraSize.x, cameraSize.x );

        SceneManager.LoadScene( 1 );
    }
}
