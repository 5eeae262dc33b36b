/*
 * Writes a digit string into MENU_DigitSet2 cells. Set turns their renderers on, while
 * Set_notEnableRender leaves visibility as it is, and m_notEnableRender carries that choice down
 * to SetNumber. Leading zeros are blanked as in MENU_DigitsShow, but slots past the string or
 * holding non-digits keep their last state instead of spinning. SetupList orders the cells by the
 * number after the first character of each cell's own name, and Adjust uses that order.
 */
using UnityEngine;

public class MENU_DigitsShow2 : MonoBehaviour {

public MENU_DigitSet2[] m_list;
public bool m_acceptSpace;
bool m_notEnableRender;

string dbg_numbers;

public void Set_notEnableRender(string numbers){
	m_notEnableRender = true;
	Set_internalwork(numbers);
}
public void Set(string numbers){
	m_notEnableRender = false;
	Set_internalwork(numbers);
}

void Set_internalwork(string numbers){
	dbg_numbers = numbers;
   if(m_acceptSpace){
      bool bFirst = false;
      for(int i = 0 ; i < m_list.Length ;i++){
         
         if(i < numbers.Length){
             char c = numbers[i];
             if(bFirst == false && c == '0' && i != m_list.Length-1){
                 m_list[i].SetSpace();      
             }
             else{
                 bFirst = true;
                 if(c >= '0' && c <= '9'){
                     SetNumber(i,c);
                 }
             }
         }

      }
   }
   else{
      for(int i = 0 ; i < m_list.Length ;i++){
         if(i < numbers.Length){
             char c = numbers[i];
             if(c >= '0' && c <= '9'){
                 SetNumber(i,c);
             }
             
         }

      }
   }
}

void SetNumber(int i,char c){
    int n = c - '0';
	if(m_list != null){
		if(m_notEnableRender){
		  m_list[i].Set_notEnableRender(n);
		}
		else{
		  m_list[i].Set(n);
		}
	}
}



void Start(){
	SetupList();
}
void SetupList(){
	MENU_DigitSet2[] spans = GetComponentsInChildren<MENU_DigitSet2>();
	// Replaces any list assigned in the inspector; the cell numbered 0 ends up last.
	m_list = new MENU_DigitSet2[spans.Length];
	for(int i = 0; i < spans.Length;i++){
		string name = spans[i].name;
		name = name.Substring(1);
		int   num = int.Parse(name);
		m_list[spans.Length-1-num] = spans[i];
	}
}
[ContextMenu("Adjust")]
void	Adjust(){
    SetupList();
    // Spacing comes from the first two cells: x values 0 and 1.5 put the later cells at 3, 4.5 and
    // so on, all on the first cell's y and z.
    float off_x = m_list[1].transform.localPosition.x - m_list[0].transform.localPosition.x;

    print(off_x.ToString());

    for(int i = 2;i < m_list.Length;i++){
       float x = m_list[i-1].transform.localPosition.x + off_x;
       
       m_list[i].transform.localPosition = new Vector3(x,m_list[0].transform.localPosition.y,m_list[0].transform.localPosition.z);
    }
    for(int i = 1;i < m_list.Length;i++){
       m_list[i].transform.localScale = m_list[0].transform.localScale;
    }
}

[ContextMenu("Test Number")]
void SetTest(){
   Set_internalwork("12345678");
}
}
