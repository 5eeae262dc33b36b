/*
 * Writes a digit string into the MENU_DigitSet reels collected in Start, one character per slot. A
 * digit stops its reel and shows that value, and other slots spin. With m_acceptSpace, leading
 * zeros are blanked instead.
 */
using UnityEngine;

public class MENU_DigitsShow : MonoBehaviour {
MENU_DigitSet[] m_list;
public bool m_acceptSpace;

public void Set(string numbers){
   if(m_acceptSpace){
      bool bFirst = false;
      for(int i = 0 ; i < m_list.Length ;i++){
         
         bool bDone = false;
         if(i < numbers.Length){
             char c = numbers[i];
             // "0042" in four slots gives blank, blank, 4, 2. The last slot is never blanked, so
             // "0000" still shows 0. Any non-zero character, digit or not, ends the leading run.
             if(bFirst == false && c == '0' && i != m_list.Length-1){
                 m_list[i].SetSpace();      
                 bDone = true;
             }
             else{
                 bFirst = true;
                 if(c >= '0' && c <= '9'){
                     SetNumber(i,c);
                     bDone = true;
                 }
             }
         }
         // Cells with no matching character, or with a non-digit character, keep rolling; blanked
         // leading zeros do not.
         if(!bDone){
            m_list[i].StartRotation();
         }
      }
   }
   else{
      for(int i = 0 ; i < m_list.Length ;i++){
         bool bDone = false;
         if(i < numbers.Length){
             char c = numbers[i];
             if(c >= '0' && c <= '9'){
                 SetNumber(i,c);
                 bDone = true;
             }
             
         }
         if(!bDone){
            m_list[i].StartRotation();
         }
      }
   }
}

void SetNumber(int i,char c){
    int n = c - '0';
    m_list[i].StopRotaion();
    m_list[i].Set(n);
}



void Start(){
   
   MENU_DigitSet[] spans = GetComponentsInChildren<MENU_DigitSet>();
   m_list = new MENU_DigitSet[spans.Length];
   for(int i = 0; i < spans.Length;i++){
      string name = spans[i].transform.parent.name;
      // Parses the parent's name after its first character. With four reels, number 0 lands at
      // index 3 and number 3 at index 0.
      name = name.Substring(1);
      int   num = int.Parse(name);
      m_list[spans.Length-1-num] = spans[i];
   }
}
}
