using UnityEngine;
using UnityEngine.UI;

/**
 * Sample class that is meant to be a partial example only of LeanTween's potential power.
 * 
 * NOTE: This class references UnityEngine.UI and is only compatible with Unity 4.6 or above.
 */
public class UIExampleCS : MonoBehaviour {

  // This value is public so that games that are using LeanTween can have their own
  // complex UI tweens and use LeanTween's functionality as well.
  public RectTransform button;

	// Use this for initialization
	void Start () {
    // Start runs every demo tween once; the delays below are counted from this moment.
    Debug.Log("For better examples unzip the 4.6_Examples folder!");

    // Make sure that the button object is not null...
	  if(button == null) {
      Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
      // Returning here skips every tween, since all but two of them read the button.
      return;
    }
    // Simple tween of the UI button's position over 1 second.
    LeanTween.value(
      button.gameObject, 
      button.anchoredPosition, 
      new Vector2(200, 100), 
      1).setOnUpdate((Vector2 val) => {
        button.anchoredPosition = val;
      });

    // A slightly more complex usage of tweening a volume level. Useful for
    // binding to a UI element such as a slider.
    LeanTween.value(
      gameObject, 
      1.0f, 
      0.5f, 
      1.0f).setOnUpdate((float volume) => {
        Debug.Log("volume:"+volume);
      });

    // Simple tween of the position of an object. You can use this to move
    // 3D objects around smoothly. Requires a collider as well to hit anything.
    // Use the UI for most interface work as it is much easier to setup
    LeanTween.value(
      gameObject, 
      gameObject.transform.position, 
      gameObject.transform.position + new Vector3(0, 1, 0), 
      1).setOnUpdate((Vector3 val) => {
        // This moves the object this script sits on, not the button.
        gameObject.transform.position = val;
      });

    // Extremely complex tween. Tweens the button's color, returns the image
    // component that allows the color change, casts it and changes it over 1 second.
    LeanTween.value(
      gameObject, 
      Color.red, 
      Color.green, 
      1.0f).setOnUpdate((Color val) => {
        // The Image is fetched on every update call, so the button needs an Image component for
        // the whole second.
        Image i = (Image)button.gameObject.GetComponent(typeof(Image));
        i.color = val;
      });

    // Simple Example that shows how tweens queue up
    LeanTween.move(button, new Vector3(200, -100,0), 1.0f).setDelay(1.0f);
    // The delays are measured from Start and are not chained. The move runs 1–2 s, this rotate 2–3
    // s, the scale 3–4 s and the eased rotate 4–5 s, so each one starts as the previous ends.
    LeanTween.rotateAround(button, Vector3.forward, 90, 1.0f).setDelay(2.0f);
    // The target is computed now from the starting scale, so this is double the size the button
    // had at Start.
    LeanTween.scale(button, button.localScale * 2.0f, 1.0f).setDelay(3.0f);

    // You can optionally call the different easing methods declared in the 
    // LeanTweenType enum. Note: The Ease class is available, but limited in
    // scope. Use LeanTweenType when possible. All of the examples can be changed
    // to use any of the possible easing options.
    LeanTween.rotateAround(button, Vector3.forward, -90, 1.0f).setDelay(4.0f).setEase(LeanTweenType.easeInOutElastic);
	}
} // Class
