/*
 * Starts engine-level game time when invoked, provided the engine level exists and its status is
 * Started.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnimationEvent : MonoBehaviour {

  public void PanelShopHideEvent()
  {
    if (Managers.engineLevel != null && Managers.engineLevel.status == ManagerStatus.Started)
    {
      Managers.engineLevel.StartGameTime();
    }
  }
}
