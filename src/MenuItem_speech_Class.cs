/*
 * Declares a static speech method whose body is empty.
 */
using UnityEngine;
public class MenuItem_speech_Class
{
	public static void speech()
	{
        
    }

}
