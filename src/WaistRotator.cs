/*
 * Rotates a list of transforms about the z axis toward a target. Init binds the character and
 * sizes the arrays. FaceTarget sets every unit's target angle from the aim direction, and
 * ReturnInitRotation resets it. Update eases each unit toward its target every frame while the
 * character lives.
 */
using System.Collections.Generic;
using ZendaRa.StrategyGameKit;
using UnityEngine;

[System.Serializable]
public class RotateUnit{
	public Transform unit;
	public float initRotation;
}

public class WaistRotator : MonoBehaviour {
	public List<RotateUnit> RotateUnitList;
	[HideInInspector] public float[] targetRotation;
	[Header("弓度系数: 非抛物线投掷物给0,抛物线给0-1的值")]
	public float BlendFactor;
	[HideInInspector] public float[] lerpRotation;
	Vector3 aimDirection;
	float angle;
	float deltaTheta;
	float theta;
	Character character;
	
	/// <summary>
	/// Init must run before FaceTarget and ReturnInitRotation, which use character and the arrays
	/// created here.
	/// </summary>
	public void Init(Character character){
		this.character = character;
		targetRotation = new float[RotateUnitList.Count];
		lerpRotation = new float[RotateUnitList.Count];
		for (int i = 0; i < RotateUnitList.Count; i++)
		{
			lerpRotation[i] = RotateUnitList[i].initRotation;
		}
		ReturnInitRotation();
	}

	public float FaceTarget(Vector3 targetPosition){
		for (int i = 0; i < RotateUnitList.Count; i++)
		{
			aimDirection = (targetPosition - character.Extension.AimPoint).Abs(Axis.X).ResetZ();
			angle = Vector3.Angle(new Vector3(aimDirection.x, 0, aimDirection.z), aimDirection);
			if (aimDirection.y < 0)
				angle = -angle;
			// angle is the aim's elevation, negative when the target is below. BlendFactor pulls
			// it toward 90: angle 30 with 0.5 gives 30 + 30 = 60, with 0 stays 30, and with 1
			// always gives 90.
			deltaTheta = (90 - angle)* BlendFactor;
			theta = angle+deltaTheta;
			theta *=  1; 
			targetRotation[i] = theta + RotateUnitList[i].initRotation;
		}
		return BlendFactor;
	}
	public void ReturnInitRotation(){
		for (int i = 0; i < RotateUnitList.Count; i++)
		{
			targetRotation[i] = RotateUnitList[i].initRotation;
		}
	}
	void Update () {
		if(character != null && !character.Extension.IsDead){
			for(int i=0; i<RotateUnitList.Count; i++){
				// Halves the remaining gap every frame: easing from 0 toward 40 goes 20, 30, 35.
				lerpRotation[i] = Mathf.Lerp(lerpRotation[i], targetRotation[i], 0.5f);
				RotateUnitList[i].unit.localRotation = Quaternion.Euler(new Vector3(0f,0f,lerpRotation[i]));
			}
		}
	}
}
