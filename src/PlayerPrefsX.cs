/*
 * Stores arrays and vectors in Unity's PlayerPrefs as single strings, joining the elements with a
 * separator on write and splitting and parsing them on read. Ints and floats use '|', and strings
 * use a newline unless another separator is given. Getters return an empty array when the key is
 * absent, while the default overloads build an array of the given size filled with the default
 * value. Setters return false if PlayerPrefs.SetString throws. All members are private static, so
 * only code in this class can reach them.
 */
using System;
using System.Text;
using UnityEngine;

public class PlayerPrefsX : MonoBehaviour {
  /// <summary>
  /// Writes x, y and z in that order, so (1, 2, 3) is stored as "1|2|3".
  /// </summary>
  private static bool SetVector3( string key, Vector3 vector ) {
    float[] floatArray = new float[3];
    floatArray[0] = vector.x;
    floatArray[1] = vector.y;
    floatArray[2] = vector.z;
    return SetFloatArray( key, floatArray );
  }
  
  private static Vector3 GetVector3( string key ) {
    float[] floatArray = GetFloatArray( key );
    // A missing key yields an empty array, so it falls back to Vector3.zero, as does any stored
    // array shorter than three.
    if( floatArray.Length < 3 ) {
      return Vector3.zero;
    }
    return new Vector3( floatArray[0], floatArray[1], floatArray[2] );
  }
    
  private static bool SetIntArray( string key, int[] intArray ) {
    StringBuilder builder = new StringBuilder();
    int i;
    // Needs at least one element, because the loop stops before the last index and the next line
    // reads intArray[i] for that last one; {3, 7, 9} becomes "3|7|9".
    for( i = 0; i < intArray.Length - 1; i++ ) {
      builder.Append( intArray[i] ).Append( "|" );
    }
    builder.Append( intArray[i] );
    try {
      PlayerPrefs.SetString( key, builder.ToString() );
    }
    catch( Exception ) {
      return false;
    }
    return true;
  }
  
  private static int[] GetIntArray( string key ) {
    if( PlayerPrefs.HasKey( key ) ) {
      // Every piece must parse as an int, so an empty stored string or a stray separator makes
      // int.Parse throw.
      string[] stringArray = PlayerPrefs.GetString( key ).Split( "|"[0] );
      int[] intArray = new int[stringArray.Length];
      for( int i = 0; i < stringArray.Length; i++ ) {
        intArray[i] = int.Parse( stringArray[i] );
      }
      return intArray;
    }
    return new int[0];
  }
  
  private static int[] GetIntArray( string key, int defaultValue, int defaultSize ) {
    // A stored array is returned as parsed, so its length may differ from defaultSize.
    if( PlayerPrefs.HasKey( key ) ) {
      return GetIntArray( key );
    }
    
    int[] intArray = new int[defaultSize];
    for( int i = 0; i < defaultSize; i++ ) {
      intArray[i] = defaultValue;
    }
    return intArray;
  }
  
  private static bool SetFloatArray( string key, float[] floatArray ) {
    StringBuilder builder = new StringBuilder();
    int i;
    // Same layout as SetIntArray and likewise needs at least one element; the text comes from
    // Append's default float formatting, which float.Parse has to read back.
    for( i = 0; i < floatArray.Length - 1; i++ ) {
      builder.Append( floatArray[i] ).Append( "|" );
    }
    builder.Append( floatArray[i] );
    try {
      PlayerPrefs.SetString( key, builder.ToString() );
    }
    catch( Exception ) {
      return false;
    }
    return true;
  }
  
  private static float[] GetFloatArray( string key ) {
    if( PlayerPrefs.HasKey( key ) ) {
      string[] stringArray = PlayerPrefs.GetString( key ).Split( "|"[0] );
      float[] floatArray = new float[stringArray.Length];
      for( int i = 0; i < stringArray.Length; i++ ) {
        floatArray[i] = float.Parse( stringArray[i] );
      }
      return floatArray;
    }
    return new float[0];
  }
  
  private static float[] GetFloatArray( string key, float defaultValue, int defaultSize ) {
    if( PlayerPrefs.HasKey( key ) ) {
      return GetFloatArray( key );
    }
    
    float[] floatArray = new float[defaultSize];
    for( int i = 0; i < defaultSize; i++ ) {
      floatArray[i] = defaultValue;
    }
    return floatArray;
  }
  
  private static bool SetStringArray( string key, string[] stringArray, char separator ) {
    try {
      PlayerPrefs.SetString( key, String.Join( separator.ToString(), stringArray ) );
    }
    catch( Exception ) {
      return false;
    }
    return true;
  }
  
  private static bool SetStringArray( string key, string[] stringArray ) {
    if( !SetStringArray( key, stringArray, "\n"[0] ) ) {
      return false;
    }
    return true;
  }
  
  private static string[] GetStringArray( string key, char separator ) {
    if( PlayerPrefs.HasKey( key ) ) {
      return PlayerPrefs.GetString( key ).Split( separator );
    }
    return new string[0];
  }
  
  private static string[] GetStringArray( string key ) {
    if( PlayerPrefs.HasKey( key ) ) {
      return PlayerPrefs.GetString( key ).Split( "\n"[0] );
    }
    return new string[0];
  }
  
  /// <summary>
  /// The defaults apply only when the key is absent; a stored value is split as it is, whatever its
  /// length.
  /// </summary>
  private static string[] GetStringArray( string key, char separator, string defaultValue, int defaultSize ) {
    if( PlayerPrefs.HasKey( key ) ) {
      return PlayerPrefs.GetString( key ).Split( separator );
    }
    
    string[] stringArray = new string[defaultSize];
    for( int i = 0; i < defaultSize; i++ ) {
      stringArray[i] = defaultValue;        
    }
    return stringArray;
  }
  
  private static string[] GetStringArray( string key, string defaultValue, int defaultSize ) {
    return GetStringArray( key, "\n"[0], defaultValue, defaultSize );
  }
}
