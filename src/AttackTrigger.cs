/*
 * Parses a TRIGGER command with a REST count and stores that count as the rest trigger of the
 * named group's data. SetupCmd reports whether the command matched, and the caller passes its
 * results to SetUp.
 */
using UnityEngine;

[System.Serializable]
public class AttackTrigger 
{
    // TRIGGER {ALL|GROUP_x} REST=n 
    public const string name = "AttackTrigger";
    public const string help = "TRIGGER {ALL|GROUP_x} REST=n";

    private const string cmd_define = "TRIGGER";
    private const string param_attack = "REST";    
    
    public static bool SetupCmd(string cmdString, out AttackGroup group, out int rest)
    {        
        group = AttackGroup.ALL;
        // Rest stays 0 when REST=n is absent, and int.Parse throws on a value that is not an
        // integer.
        rest = 0;

        if (!pr.CheckKey(cmd_define, cmdString)) {
            return false;
        }
		UnityEngine.Debug.Log(cmdString);
        string[] paras = pr.Split(cmdString);

        group = pr.GetGroup(paras);

        // Token 0 is the command and token 1 the group, so "TRIGGER GROUP_A REST=3" sets rest to
        // 3.
        for (int i = 2; i < paras.Length; ++i) {
            string param = paras[i];
            string[] param_key = pr.GetKey(param);            
            if(param_key[0]== param_attack) {
                rest = int.Parse(param_key[1]);
            }
        }

        return true;        
    }

    public static void SetUp(AttackGroup group, int rest, ref RoomSetting rs)
    {   
        ZombieAIGroupData gd = rs.GetGroupData(group);
        gd.restTrigger = rest;
    }
}
