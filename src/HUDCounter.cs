/*
 * Drives one digit of an odometer-style counter. Each frame it reads a game value chosen by
 * m_value and isolates the decimal digit chosen by m_k. It turns that digit into a position per
 * m_mode and scrolls the material's texture vertically. The texture strip shows ten glyphs, so
 * each digit step is a tenth of it.
 */
using UnityEngine;


 
public class HUDCounter : MonoBehaviour {
    public enum Value
    {
        Time,
        Score,
        NumOfSpears,
        Floor,
        Conis,
    }

    public enum Digit
    {
        FLT1,
        INT1,
        INT2,
        INT3,
        INT4,
        INT5,
        INT6,
        INT7,
        INT8,
        INT9,
        INT10,
        INT11,
        INT12,
    }

    public enum Mode
    {
        SMOOTH,
        FLIP,
        ANALOG_FLIP,
    }

	public Value m_value;
	public Digit m_k;
	public Mode  m_mode;
	public bool m_firstFix;

	/// <summary>
	/// This is the width of the band at each end of a digit during which ANALOG_FLIP rolls half a
	/// step. Outside the bands, the digit holds still.
	/// </summary>
	public float m_analog_flip_v = 0.1f;
 
	//--------------

	float get_analog(float f)
	{
		// Keeps only the ones digit plus the fraction. For example, 1234.5 gives 4 + 0.5 = 4.5.
		int a = (int)f;
		int b = a%10;
		float c = b + (f-a);
		return c;
	}

	float get_analog_flip(float f)
	{
		float c = get_analog(f);
		float d = c - (int)c;
		float q = (int)c;
		if(d<=m_analog_flip_v)
		{
			// With v=0.1, 5.05 gives 4.75: the roll from the previous digit ends on 5 at 5.1.
			float ret = q-1 + 0.5f + d/m_analog_flip_v * 0.5f;
			return ret;
		}
		else if(d >= (1-m_analog_flip_v))
		{
			float a = d - ( 1-m_analog_flip_v );
			// With v=0.1, 5.95 gives 5.25: the roll to the next digit is half-way at 6.
			float ret = q + a/m_analog_flip_v*0.5f;
			return ret;
		}
		// Between the two bands the digit is held, so 5.5 gives 5.
		return q;
	}

	//--------------

	void Update()
	{
		float fValue = 0;
		int iValue = 0;

		switch ( m_value )
		{
			// Value.Floor has no case here, so it leaves both values at 0.
			case Value.Time:		fValue = Time.time;		iValue = (int)fValue;		break;
			case Value.Score:		fValue = S.V.Score;		iValue = S.V.Score;		    break;
			case Value.NumOfSpears:	fValue = S.V.ShotEnergy;	iValue = (int)S.V.ShotEnergy; break;

			case Value.Conis:		fValue = S.V.Coin;		iValue = S.V.Coin;		    break;
		}

		float t = 0;
		float analog = 0;

		if(m_mode == Mode.FLIP)
		{
			switch ( m_k )
			{
				case Digit.FLT1: t = fValue*10; break;
				// FLIP uses integer digits. For example, 1234 with INT3 gives (1234/100)%10 = 2.
				case Digit.INT1: t = iValue%10; break;
				case Digit.INT2: t = (iValue/10)%10; break;
				case Digit.INT3: t = (iValue/100)%10; break;
				case Digit.INT4: t = (iValue/1000)%10; break;
				case Digit.INT5: t = (iValue/10000)%10; break;
				case Digit.INT6: t = (iValue/100000)%10; break;
				case Digit.INT7: t = (iValue/1000000)%10; break;
				case Digit.INT8: t = (iValue/10000000)%10; break;
				case Digit.INT9: t = (iValue/100000000)%10; break;
			}
		}
		else
		{
			switch ( m_k )
			{
				case Digit.FLT1: t = fValue*10; break;
				// The other modes divide the float, so the lower digits carry in as a fraction.
				// For example, 1234 with INT3 gives 12.34, and get_analog turns that into 2.34.
				// INT10 to INT12 have no case and leave t at 0.
				case Digit.INT1: t = fValue; break;
				case Digit.INT2: t = fValue/10; break;
				case Digit.INT3: t = fValue/100; break;
				case Digit.INT4: t = fValue/1000; break;
				case Digit.INT5: t = fValue/10000; break;
				case Digit.INT6: t = fValue/100000; break;
				case Digit.INT7: t = fValue/1000000; break;
				case Digit.INT8: t = fValue/10000000; break;
				case Digit.INT9: t = fValue/100000000; break;
			}
		}
		
		switch ( m_mode )
		{
			case Mode.SMOOTH:			analog = get_analog(t);	break;
			case Mode.FLIP:				analog = (int)t;		break;
			case Mode.ANALOG_FLIP:		analog = get_analog_flip(t);		break;
		}

		drive(analog);
	}

	void driveDown(float f)
	{
		if(m_firstFix)
		{
			if(f < 0) { return; }
			else { m_firstFix = false; }
		}

		// The offset is (f-1)*0.1, so f=1 gives offset 0 and each unit moves a tenth of the
		// texture.
		float d = (f-1)*0.1f;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0,d));
	}

	void drive(float x)
	{
		// While m_firstFix is set, negative inputs are ignored and the texture stays put. The
		// first non-negative input clears the flag for good.
		if(m_firstFix)
		{
			if(x < 0) { return; }
			else { m_firstFix = false; }
		}

		// Reverses the strip: x=0 gives offset 0.8, x=3 gives 0.5, and x=9 gives -0.1.
		float f = 9-x;
		float ff = ( f - 1 ) * 0.1f;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0,ff));
	}
}
