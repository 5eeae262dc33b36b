/*
 * Each LateUpdate sets the render queue to Order + OrderOffset, computed once; Order 2 gives 4002.
 */
using UnityEngine;

public class RenderingOrder : MonoBehaviour {
public int	Order;
int OrderValue;
public int	OrderOffset = 4000;

[ContextMenu("Set GUI Order")]
void SetGUIOrder(){
   if(OrderValue == 0){
      OrderValue = Order + OrderOffset;
   }
   renderer.material.renderQueue = OrderValue;
}
void LateUpdate(){
   SetGUIOrder();
}
}
