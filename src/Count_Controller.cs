/*
 * Each frame splits m_value into nine decimal digits, from ones to hundred-millions, and passes
 * each digit to m_count_nR.Set as a float. Each digit's mode chooses how it moves between whole
 * numbers: it jumps, it rolls with the fraction, or it holds and then eases late in the count.
 */
using UnityEngine;
using System;

public class Count_Controller : MonoBehaviour
{
    public enum Mode
    {
        FLIP,
        SMOOTH,
		ANALOG_FLIP
    }

    public Count_nR m_count_nR;
    public double m_value;
    public Mode m_digit0;
    public Mode m_digit1;
    public Mode m_digit2;
    public Mode m_digit3;
    public Mode m_digit4;
    public Mode m_digit5;
    public Mode m_digit6;
    public Mode m_digit7;
    public Mode m_digit8;

	public float m_alalog_gap;

    // Update is called once per frame
    void Update()
    {
        Action<double, int, Mode> digit = (v, k, m) =>
        {
            // Example: for m_value 1234.7 and k=1, d=123.47, fl=123 and a=3.
            double d = v / Math.Pow(10, k);
            double fl = Math.Floor(d);
            int a = ((int)fl) % 10;
            float f = 0f;
            switch (m)
            {
                case Mode.FLIP:
                    f = a;
                    break;
                case Mode.SMOOTH:
                    // With SMOOTH, that digit becomes 3.47, so it rolls steadily with the lower
                    // digits.
                    f = a + (float)(d - fl);
                    break;
                case Mode.ANALOG_FLIP:
                    // 値は 0-1.0 のサイン波
                    f = a;
                    // The digit stays at a until the fraction enters the last m_alalog_gap of its
                    // range. With a gap of 0.2 and a fraction of 0.9, wk=0.1 and wk2=0.5, so
                    // f=a+0.2+0.3=a+0.5. It reaches a+0.8 as the fraction nears 1.
                    float wk = (float)(d - fl) - (1.0f - m_alalog_gap);
                    if (wk > 0.0f){
						float wk2 = wk / m_alalog_gap;
                        f += 0.2f + 0.3f * (1.0f - Mathf.Cos(wk2 * Mathf.PI));
					}
                    break;
            }

            m_count_nR.Set(k, f);
        };


        digit(m_value, 0, m_digit0);
        digit(m_value, 1, m_digit1);
        digit(m_value, 2, m_digit2);
        digit(m_value, 3, m_digit3);
        digit(m_value, 4, m_digit4);
        digit(m_value, 5, m_digit5);
        digit(m_value, 6, m_digit6);
        digit(m_value, 7, m_digit7);
        digit(m_value, 8, m_digit8);
    }
}
