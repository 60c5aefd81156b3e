/*
 * Empty class that only imports the analytics and social SDK namespaces.
 */
using ArabSchoolGame;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

public class MySDK
{
  
}
