/*
 * Unity component that holds references to the check, magic and result UI controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DaytimeUIController : MonoBehaviour
{
    #region public
    public CheckUIController checkUI;
    public MagicUIController magicUI;
    public ResultUIController resultUI;
    #endregion
}
