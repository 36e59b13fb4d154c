/*
 * Awake, OnDestroy and OnEnemyHit have empty bodies, so the component has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
  private void Awake()
  {

  }

  private void OnDestroy()
  {

  }

  private void OnEnemyHit()
  {

  }
}
