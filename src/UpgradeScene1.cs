using UnityEngine;

public class UpgradeScene1 : MonoBehaviour {

    
}
