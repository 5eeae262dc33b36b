/*
 * Parses SELECT commands and applies them by moving entries from the ALL group into a named group.
 * SetupCmd reads the target group, a bias, a count and an attribute. SetUp picks that many
 * distinct entries by the bias, sets their group, and stores them with the attribute as that
 * group's list in the RoomSetting.
 */
using UnityEngine;

[System.Serializable]
public class AttackSelect {
    public const string name = "AttackSelect";
    public const string help = "SELECT {ALL|GROUP_x} [BIAS={RANDOM|FRONT|SIDE}] NUM=n  [ATR={NORMAL|STANDUP}]";
    const string cmd_define = "SELECT";
    const string param_bias = "BIAS";
    const string param_atr = "ATR";
    const string param_num = "NUM";


    
    /// <summary>
    /// Returns false when pr.CheckKey rejects the string, leaving RANDOM, ALL, zero and NORMAL.
    /// Without a NUM key the count stays zero and SetUp picks nothing. Enum.Parse throws on a bias
    /// or attribute name that is not a member.
    /// </summary>
    public static bool SetupCmd(
            string cmdString,
            out AttackGroup group,
            out SELECT_BIAS bias,
            out int num,
            out GROUP_ATRIBUTE atr
        )
        {
            bias = SELECT_BIAS.RANDOM;
            group = AttackGroup.ALL;
            num = 0;
            atr = GROUP_ATRIBUTE.NORMAL;
            
            if(!pr.CheckKey(cmd_define,cmdString))
            {
                return false;
            }

            string[] items = pr.Split(cmdString);

            group = pr.GetGroup(items);

            for (int i = 2 ; i < items.Length ; i++)
            {
                string s_val = items[i];
                string[] sep_val = pr.GetKey(s_val);
                if(sep_val[0] == param_bias)
                {
                    bias = (SELECT_BIAS)System.Enum.Parse(typeof(SELECT_BIAS),sep_val[1]);
                }
                else if(sep_val[0] == param_num)
                {
                    num = int.Parse(sep_val[1]);
                }
                else if(sep_val[0] == param_atr)
                {
                    atr = (GROUP_ATRIBUTE)System.Enum.Parse(typeof(GROUP_ATRIBUTE),sep_val[1]);
                }
            }
            return true;
        }

        public static void SetUp(
            AttackGroup group,
            SELECT_BIAS bias,
            int num,
            GROUP_ATRIBUTE atr,
            ref ZombieAIData[] zaidList,
            ref RoomSetting rs
        )
        {
            // Collects this call's picks; the pool check below excludes them, and at the end they
            // become the group's whole list.
            System.Collections.Generic.List<ZombieAIData> ai_list = new System.Collections.Generic.List<ZombieAIData>();
            // Each pick takes from entries still in ALL and not picked yet, so picks do not repeat,
            // also when the group is ALL. An empty pool throws.
            for(int i=0;i<num;i++)
            {
                System.Collections.Generic.List<ZombieAIData> aiGroupList = new System.Collections.Generic.List<ZombieAIData>();
                foreach(ZombieAIData zbAd in zaidList)
                {
                    if(zbAd.group == AttackGroup.ALL && !ai_list.Contains(zbAd))
                    {
                        aiGroupList.Add(zbAd);
                    }
                }
                
                ZombieAIData target = null;
                
                switch(bias)
                {
                    case SELECT_BIAS.RANDOM:
                    {
                        // The integer form of Random.Range excludes the upper bound, so every
                        // index in the pool can come up.
                        int iRnd = Random.Range(0,aiGroupList.Count);
                        target = aiGroupList[iRnd];
                        break;
                    }
                    case SELECT_BIAS.FRONT:
                    {
                        // FRONT keeps the entries with the smallest z and picks one of them at
                        // random. For z values 3, 1, 1, 2 the list becomes [3], then [1], then [1,
                        // 1], and 2 is skipped.
                        float minZ = float.MaxValue;
                        System.Collections.Generic.List<ZombieAIData> front_list = new System.Collections.Generic.List<ZombieAIData>();
                        foreach(ZombieAIData ai in aiGroupList)
                        {
                            if(ai.position.z <= minZ)
                            {
                                minZ = ai.position.z;
                                if(front_list.Count>0 && front_list[0].position.z == minZ)
                                {
                                    front_list.Add(ai);
                                }
                                else
                                {
                                    front_list.Clear();
                                    front_list.Add(ai);
                                }
                            }
                        }
                        target = front_list[Random.Range(0,front_list.Count)];
                        break;
                    }
                    case SELECT_BIAS.SIDE:
                    {
                        // Chooses the leftmost side (smallest x) or the rightmost side (largest x)
                        // with equal chance.
                        int iRight = Random.Range(0,2);
                        if(iRight == 0)
                        {
                            float minX = float.MaxValue;
                            System.Collections.Generic.List<ZombieAIData> left_list = new System.Collections.Generic.List<ZombieAIData>();
                            foreach(ZombieAIData ai in aiGroupList)
                            {
                                if(ai.position.x <= minX)
                                {
                                    minX = ai.position.x;
                                    if(left_list.Count>0 && left_list[0].position.x == minX)
                                    {
                                        left_list.Add(ai);
                                    }
                                    else
                                    {
                                        left_list.Clear();
                                        left_list.Add(ai);
                                    }
                                }
                            }
                            // Among entries sharing the smallest x, the one with the largest z
                            // wins, and the first of equal z is kept. For z values 1, 4, 2 the
                            // pick is the entry with z 4; unlike FRONT, ties are not broken at
                            // random.
                            target = left_list[0];
                            if(left_list.Count>1)
                            {
                                foreach(ZombieAIData ai in left_list)
                                {
                                    if(target != ai && target.position.z < ai.position.z)
                                    {
                                        target = ai;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // float.MinValue is the most negative float, so the first entry always
                            // qualifies and starts the list.
                            float maxX = float.MinValue;
                            System.Collections.Generic.List<ZombieAIData> right_list = new System.Collections.Generic.List<ZombieAIData>();
                            foreach(ZombieAIData ai in aiGroupList)
                            {
                                if(ai.position.x >= maxX)
                                {
                                    maxX = ai.position.x;
                                    if(right_list.Count>0 && right_list[0].position.x == maxX)
                                    {
                                        right_list.Add(ai);
                                    }
                                    else
                                    {
                                        right_list.Clear();
                                        right_list.Add(ai);
                                    }
                                }
                            }
                            // Ties at the largest x are settled the same way, by largest z.
                            target = right_list[0];
                            if(right_list.Count>1)
                            {
                                foreach(ZombieAIData ai in right_list)
                                {
                                    if(target != ai && target.position.z < ai.position.z)
                                    {
                                        target = ai;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
                
                // Setting the group takes the entry out of the ALL pool for later SetUp calls,
                // unless the group is ALL itself.
                target.group = group;
                ai_list.Add(target);
            }
            // The group's list is replaced, not extended, by this call's picks; for ALL this
            // overwrites the full list set by Attack.ModifyAIData.
            ZombieAIGroupData gdq = rs.GetGroupData(group);
            gdq.list = ai_list.ToArray();
            
            gdq.attrib = atr;
        }
}
