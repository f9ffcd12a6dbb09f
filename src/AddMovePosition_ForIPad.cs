/*
 * On a pad device, at startup this shifts the end point of the attached TweenPosition by addX and
 * addY; on other devices, or with no tween, nothing changes.
 */
using UnityEngine;

public class AddMovePosition_ForIPad : MonoBehaviour 
{
  public int addX ;
  public int addY ;
  
  void Start()
  {
    if(NGUI_Main.IsPad == true)
    {
      TweenPosition tweenPosition = GetComponent<TweenPosition>() ;
      if(tweenPosition)
      {
        tweenPosition.to.x += addX ;
        tweenPosition.to.y += addY ;
      }
    }
  }
  
  // Update is called once per frame
  void Update () 
  {
    
  }
}
