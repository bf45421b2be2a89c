/*
 * UI button for one check tool: Init makes it clickable with its available sprite, and a press
 * disables it and reports checkToolIndex to CheckManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckToolButton : MonoBehaviour {
    //利用几号道具，工具号不会变
    public int checkToolIndex = 0;
    public Sprite  availableImage;
    public Sprite disableImage;
    //界面初始化
    public void Init()
    {
        Image image = GetComponent<Image>();
        image.raycastTarget = true;
        image.sprite = availableImage;
    }

    //当工具被使用
    public void OnButtonPressed()
    {
        Image image = GetComponent<Image>();
        // With raycasting off, the button ignores clicks until Init runs again.
        image.raycastTarget = false;
        image.sprite = disableImage;
        CheckManager.instance.OnCheckToolPressed(checkToolIndex);
    }
}
