/*
 * Shows the stored banner text on its first child and, when chosen to show, slides the object down
 * each frame until its anchored y passes -40. HideConfText reverses the direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GetConfigurableText : MonoBehaviour
{
    bool show;
    float increment = 90f;
    // Use this for initialization
    void Start()
    {
        GameData.InitConfigurableBanner();
        transform.GetChild(0).GetComponent<Text>().text = GameData.GetConfigurableBanner()[0];
        // Shown with probability of roughly prob percent (0 never, 100 always), and only for text
        // longer than 3 characters once more than one star is earned.
        show = int.Parse(GameData.GetConfigurableBanner()[1]) > UnityEngine.Random.Range(0f, 99f) &&
            GameData.GetConfigurableBanner()[0].Length > 3 &&
            GameData.GetTotalStars() > 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (!show || transform.GetComponent<RectTransform>().anchoredPosition.y < -40f ||
            !Config.animacionBotones)
            return;
        transform.position = transform.position - Vector3.up * increment * Time.deltaTime;
    }

    public void HideConfText()
    {
        // A negative increment makes Update move it upward; the extra step moves it at once.
        increment = -90f;
        transform.position = transform.position - Vector3.up * increment * 2f * Time.deltaTime;
    }
}
