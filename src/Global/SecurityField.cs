/*
 * Wraps numbers so their fields never hold the plain value. Each setter draws a random key, stores
 * an encoded value XORed with that key, and keeps a checksum of the two. Each getter recomputes
 * the checksum and calls Application.Quit on a mismatch, then still decodes and returns the value.
 * The byte, float and unsigned variants move bits through BitConverter around the same scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Global
{
	// SecurityByte Class
	public class SecurityByte
	{
		private int _key;
		private int _checksum;
		private int _value;

		public SecurityByte( byte val ) { Value = val; }

		public byte Value
		{
			get
			{
				int enumCheckSum = _key * _value ^ _key;

				if( _checksum != enumCheckSum )
				{
					Application.Quit();    // 위변조 발견시 어플리케이션을 종료합니다.
				}

				int result = ~( int.MaxValue - ( _value ^ _key ) );
				byte[] byteArray = BitConverter.GetBytes( result );
				return (byte) BitConverter.ToChar( byteArray, 0 );
			}

			set
			{
				byte[] byteArray = new byte[4];
				// The byte is copied into the low bytes of a four-byte buffer and read as an int.
				// On a little-endian platform the encoded int equals the byte.
				BitConverter.GetBytes( (short) value ).CopyTo( byteArray, 0 );
				int intData = BitConverter.ToInt32( byteArray, 0 );

				UnityEngine.Random.InitState( UnityEngine.Random.Range( 0, int.MaxValue ) );
				_key = UnityEngine.Random.Range( 0, int.MaxValue );
				_value = ~( int.MaxValue - intData ) ^ _key;
				_checksum = _key * _value ^ _key;
			}
		}
	}

	// SecurityInt32 Class
	public class SecurityInt32
	{
		private int _key;
		private int _checksum;
		private int _value;

		public SecurityInt32( int val ) { Value = val; }

		public int Value
		{
			get
			{
				int enumCheckSum = _key * _value ^ _key;

				if( _checksum != enumCheckSum )
				{
					Application.Quit();
				}

                // Decoding undoes the setter's ~(Max - v) with wrapping arithmetic. For v = 5 the
                // pre-XOR value is -2147483643. Max minus that wraps to -6, and ~(-6) = 5.
                return ~( int.MaxValue - ( _value ^ _key ) );
			}

			set
			{
				// Reseeds Unity's global random state from its own output before drawing the key.
				// This also changes the sequence that other UnityEngine.Random users see.
				UnityEngine.Random.InitState( UnityEngine.Random.Range( 0, int.MaxValue ) );
				_key = UnityEngine.Random.Range( 0, int.MaxValue );
                _value = ~( int.MaxValue - value ) ^ _key;
				// The checksum ties key and stored value together, so changing either field alone
				// will almost always fail the next read's comparison.
				_checksum = _key * _value ^ _key;
			}
		}
	}

	// SecurityUInt32 Class
	public class SecurityUInt32
	{
		private uint _key;
		private uint _checksum;
		private uint _value;

		public SecurityUInt32( uint val ) { Value = val; }

		public uint Value
		{
			get
			{
				uint enumCheckSum = _key * _value ^ _key;

				if( _checksum != enumCheckSum )
				{
					Application.Quit();    // 위변조 발견시 어플리케이션을 종료합니다.
				}

				uint result = ~( uint.MaxValue - ( _value ^ _key ) );
				byte[] byteArray = BitConverter.GetBytes( result );
				return BitConverter.ToUInt32( byteArray, 0 );
			}

			set
			{
				byte[] byteArray = new byte[4];
				BitConverter.GetBytes( value ).CopyTo( byteArray, 0 );
				uint intData = BitConverter.ToUInt32( byteArray, 0 );

				_key = (uint)UnityEngine.Random.Range( 0.0f, (float)uint.MaxValue );
				_value = ~( uint.MaxValue - intData ) ^ _key;
				_checksum = _key * _value ^ _key;
			}
		}
	}

	// SecuriyFloat Class
	public class SecurityFloat
	{
		private int _key;
		private int _checksum;
		private int _value;

		public SecurityFloat( float val ) { Value = val; }

		public float Value
		{
			get
			{
				int enumCheckSum = _key * _value ^ _key;

				if( _checksum != enumCheckSum )
				{
					Application.Quit();
				}

				int result = ~( int.MaxValue - ( _value ^ _key ) );
				byte[] byteArray = BitConverter.GetBytes( result );
				return BitConverter.ToSingle( byteArray, 0 );
			}

			set
			{
				byte[] byteArray = new byte[4];
				BitConverter.GetBytes( value ).CopyTo( byteArray, 0 );
				// The float's bit pattern is encoded as an int and turned back into a float on
				// read, so the value returns with identical bits.
				int floatData = BitConverter.ToInt32( byteArray, 0 );

				_key = UnityEngine.Random.Range( 0, int.MaxValue );
				_value = ~( int.MaxValue - floatData ) ^ _key;
				_checksum = _key * _value ^ _key;
			}
		}
	}
}
