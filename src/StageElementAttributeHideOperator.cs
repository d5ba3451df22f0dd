/*
 * Switches stage elements between Enable and Hide for every StageElementBase under the listed
 * objects, inactive ones included. ChangeState flips elements both ways on the first list, while
 * ChangeStateToHide only hides elements on the second list. Each change spawns a one-shot effect
 * at the element. The switch sound plays once per call whenever the list is non-null, even if
 * nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageElementAttributeHideOperator : StageElementAttributeAbstract
{
    public List<GameObject> hideOperateTargetList = new List<GameObject>();

	public List<GameObject> hideOperateToHideTargetList = new List<GameObject>();

	public void ChangeState()
	{
		if( hideOperateTargetList != null )
		{
            GameSound.PlaySE(GameSound.SE.HideSwitch);

			foreach (var obj in hideOperateTargetList) {
				if( obj == null ) continue;
				// Passing true also collects components on inactive children, so hidden elements
				// can still be found and enabled again.
				var elementList = obj.GetComponentsInChildren<StageElementBase>(true);
				foreach (var element in elementList) {
					if( element ){
						// Elements in any state other than Enable or Hide are left as they are.
						if( element.CurrentState == StageElementBase.State.Enable ){
							element.CurrentState = StageElementBase.State.Hide;
							var pos = element.transform.position;
							Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotEnableToHide"), pos, Quaternion.identity);
						} else if(element.CurrentState == StageElementBase.State.Hide) {
							element.CurrentState = StageElementBase.State.Enable;
							var pos = element.transform.position;
							Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotHideToEnable"), pos, Quaternion.identity);
						}
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Elements that are already hidden stay hidden, and none are enabled.
	/// </summary>
	public void ChangeStateToHide() //ハイドのみ
	{
		if( hideOperateToHideTargetList != null )
		{
            GameSound.PlaySE(GameSound.SE.HideSwitch);

			foreach (var obj in hideOperateToHideTargetList) {
				if( obj == null ) continue;
				var elementList = obj.GetComponentsInChildren<StageElementBase>(true);
				
				foreach (var element in elementList) {
					if( element &&(element.CurrentState == StageElementBase.State.Enable) ){
						element.CurrentState = StageElementBase.State.Hide;
						var pos = element.transform.position;
						Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotEnableToHide"), pos, Quaternion.identity);
					} 
				}
			}
		}
	}
}
