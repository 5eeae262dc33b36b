/*
 * Parses a SETSPEED command line and applies its attack speed to every AI entry of one group.
 * SetupCmd returns the group and the speed through out parameters. The caller then passes them to
 * SetUp, which writes the speed into each ZombieAIData in that group's list in the room settings.
 */
using UnityEngine;

[System.Serializable]
public class AttackSpeed 
{
    // SETSPEED {ALL|GROUP_x} ATTACK=n
    public const string name = "AttackSpeed";
    public const string help = "SETSPEED {ALL|GROUP_x} ATTACK=n";

    private const string cmd_define = "SETSPEED";
    private const string param_attack = "ATTACK";    

    public static bool SetupCmd(string cmdString, out AttackGroup group, out float attackspeed)
    {
        // Out parameters must be assigned even when the command does not match, so defaults come
        // first; without ATTACK=n the speed stays 1.0.
        attackspeed = 1.0f;
        group = AttackGroup.ALL;

        if (!pr.CheckKey(cmd_define, cmdString)) {
            return false;
        }

        string[] paras = pr.Split(cmdString);

        group = pr.GetGroup(paras);

        // Token 0 is the command and token 1 the group, so "SETSPEED GROUP_A ATTACK=1.5" yields
        // speed 1.5.
        for (int i = 2; i < paras.Length; ++i) {
            string param = paras[i];
            string[] param_key = pr.GetKey(param);            
            if(param_key[0]== param_attack) {
                attackspeed = float.Parse(param_key[1]);
            }
        }

        return true;        
    }
    
    public static void SetUp(AttackGroup group, float attackspeed, ref RoomSetting rs)
    {        
        ZombieAIData[] list = rs.GetGroupData(group).list;
        foreach (var data in list) {
            data.attackspeed = attackspeed;
        }
    }
}
