/*
 * Stores a named point as separate position and rotation floats; poz and rot build a new Vector3
 * from them on every read.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public	struct	PointData
	{	
		public	string	nm {get; set;}
		
		public	float	poz_x {get; set;}
		public	float	poz_y {get; set;}
		public	float	poz_z {get; set;}
		
		public	float	rot_x {get; set;}
		public	float	rot_y {get; set;}
		public	float	rot_z {get; set;}
		
		public	Vector3	poz
		{
			get{return new Vector3(poz_x, poz_y, poz_z);}
		}
		public	Vector3	rot
		{
			get{return new Vector3(rot_x, rot_y, rot_z);}
		}
	}
}
