/*
 * Raises the object from baseY by liftAmount along liftCurve when the component wakes, and sets it
 * back to baseY when it is destroyed. A coroutine advances _lerp by deltaTime × liftSpeed each
 * frame, moves the object, and sends OnCellLiftFinished to the listener or to this object once
 * _lerp reaches 1.
 */
using UnityEngine;
using System.Collections;

namespace Belsavel.CellBoard
{	
	public class CellLiftEffect : MonoBehaviour 
	{
	  public float baseY;
	  
    public AnimationCurve liftCurve = AnimationCurve.EaseInOut(0,0,1,1);
	  public float liftAmount = 0.3f;
    public float liftSpeed = 9;
	  
	  public GameObject listener;

	  // Internal
	  private bool _lifting;
	  private float _lerp;
	
		void Awake () 
		{	
		  LiftObject();
		}
				
		void OnDestroy()
		{
		  DropObject();
		}

    void LiftObject()
    {
      StartCoroutine(SmoothLift());
    }
    
    void DropObject()
    {
      _lifting = false;
      _lerp = 0;
      UpdateTransform();
    }
	  
	  void UpdateTransform()
	  {
	    // Only Y changes: with liftAmount 0.3 and a curve value of 0.5, the object sits at baseY +
	    // 0.15.
	    gameObject.transform.position = new Vector3(gameObject.transform.position.x, baseY + (liftCurve.Evaluate(_lerp) * liftAmount), gameObject.transform.position.z);
	   }

    IEnumerator SmoothLift() 
    {
      _lerp = 0;
      _lifting = true;
      while (_lerp < 1) 
      {
        // DropObject clears _lifting, which ends the loop early.
        if(!_lifting)
        {
          break;
        }
        
        // With liftSpeed 9, _lerp goes from 0 to 1 in about a ninth of a second.
        _lerp = Mathf.Clamp(_lerp + Time.deltaTime * liftSpeed, 0, 1);
        UpdateTransform();
        if(_lerp >= 1)
          HandleLiftFinished();
        yield return new WaitForEndOfFrame();
      }
      UpdateTransform();
      yield return new WaitForEndOfFrame();
    }
    
    private void HandleLiftFinished()
    {
      // Uses Unity's null check, so a destroyed listener falls back to this object.
      GameObject target = listener != null ? listener : this.gameObject;
      target.SendMessage("OnCellLiftFinished", this, SendMessageOptions.DontRequireReceiver);
    }
    
	}	
}
