/*
 * Copies local position, rotation and scale from one hierarchy onto another, recursing into
 * children. At each level both child lists are sorted by name and paired by index. The trees must
 * therefore match in names and shape, and refer needs at least as many children as dest.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopyObjsPosition : MonoBehaviour
{
	public static void copy( GameObject dest , GameObject refer ){
		copy_c( dest.transform , refer.transform );
	}


	static void copy_c( Transform dest , Transform refer){
		dest.localPosition = refer.localPosition;
		dest.localRotation = refer.localRotation;
		dest.localScale    = refer.localScale;


		List<Transform> d_list = new List<Transform>();
		List<Transform> r_list = new List<Transform>();

		for( int i = 0 ; i < dest.childCount; ++i ){
			d_list.Add( dest.GetChild(i) );
			r_list.Add( refer.GetChild(i) );
		}

		d_list.Sort( delegate( Transform a , Transform b ){
			return a.name.CompareTo( b.name );
		} );

		r_list.Sort( delegate( Transform a , Transform b ){
			return a.name.CompareTo( b.name );
		} );

		for( int i = 0 ; i < dest.childCount ; ++i ){
			copy_c( d_list[i] , r_list[i] );
		}

	}
}
