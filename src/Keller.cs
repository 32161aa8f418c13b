/*
 * On start, finds the two hand weapon holders by scene path and equips a pea shooter on the right
 * and a carrot sword on the left. Each Arm method instantiates its prefab, destroys everything
 * already under the chosen holder, then parents the new copy there at the holder's position with
 * no local rotation. Any side other than "left" selects the right holder. The Arm methods rely on
 * Start having found the holders.
 */
using UnityEngine;

public class Keller : MonoBehaviour {
	
	Transform RightWeaponHolder;
	Transform LeftWeaponHolder;
	
	public GameObject CarrotSword;
	public GameObject PeaShooter;
	public GameObject TomatorShooter;
	
	void Start () {
		LeftWeaponHolder = GameObject.Find("Left Hand/WeaponHolder").transform;
		RightWeaponHolder = GameObject.Find("Right Hand/WeaponHolder").transform;
		ArmPeaShooter("right");
		ArmCarrot("left");

	}
	
	public void ArmCarrot (string whichSide) {
		GameObject instance = Instantiate(CarrotSword) as GameObject;
		if (whichSide == "left") {
			// The new copy is parented only after this loop, so the loop never destroys it.
			foreach (Transform weapon in LeftWeaponHolder) {
				Destroy(weapon.gameObject);
			}
			instance.transform.parent = LeftWeaponHolder;
			instance.transform.position = LeftWeaponHolder.position;
			instance.transform.localRotation = Quaternion.identity;
		} else {
			foreach (Transform weapon in RightWeaponHolder) {
				Destroy(weapon.gameObject);
			}
			instance.transform.parent = RightWeaponHolder;
			instance.transform.position = RightWeaponHolder.position;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
	
	
	public void ArmPeaShooter (string whichSide) {
		GameObject instance = Instantiate(PeaShooter) as GameObject;
		if (whichSide == "left") {
			foreach (Transform weapon in LeftWeaponHolder) {
				Destroy(weapon.gameObject);
			}
			instance.transform.parent = LeftWeaponHolder;	
			instance.transform.position = LeftWeaponHolder.position;
			instance.transform.localRotation = Quaternion.identity;
		} else {
			foreach (Transform weapon in RightWeaponHolder) {
				Destroy(weapon.gameObject);
			}
			instance.transform.parent = RightWeaponHolder;
			instance.transform.position = RightWeaponHolder.position;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
}
