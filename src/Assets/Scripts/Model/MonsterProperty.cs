/*
 * Holds one monster's tunable values as a plain struct: speed, rotation, cool time, bullet speed
 * and time, a time value and a three-axis size.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public	struct	MonsterProperty
	{
		public	float	speed;
		public	float	rotate;
		public	float	coolTime;
		public	float	bulletSpeed;
		public	float	bulletTime;
		public	float	time;
		public	float	size_x;
		public	float	size_y;
		public	float	size_z;

		/// <summary>
		/// The size arguments default to 1, so leaving them out keeps unit scale.
		/// </summary>
		public	MonsterProperty (float _speed, float _rotate, float _coolTime, float _bulletSpeed, float _bulletTime, float _time, float _size_x = 1.0f, float _size_y = 1.0f, float _size_z = 1.0f)
		{
			speed		= _speed;
			rotate		= _rotate;
			coolTime	= _coolTime;
			bulletSpeed = _bulletSpeed;
			bulletTime	= _bulletTime;
			time		= _time;
			size_x		= _size_x;
			size_y		= _size_y;
			size_z		= _size_z;
		}
	}
}
