/*
 * Reports to callers whether the internet can be reached. Each _TryToConnectToInternet overload
 * subscribes a one-shot handler to a private event and then starts a check. The check reports
 * false at once if the device says it has no reachability; otherwise it sends a ping. Update polls
 * that ping every frame. It raises the event with true once the ping is done, or with false once
 * more than noConnectionTime has passed since startPingTime. Each handler calls its success or
 * failure callback and then unsubscribes, so one result answers every request still pending.
 */
using System;
using UnityEngine;
using SmartFoxWrapper = Dravetro.Unity.Network.Client.SmartFoxWrapper;

public class InternetConnectionChecker : MonoBehaviour
{
   /// <summary>
   /// Five seconds by default. A ping still unfinished after this span since startPingTime is
   /// reported as no connection.
   /// </summary>
   [SerializeField]
   private TimeSpan noConnectionTime = new TimeSpan(hours: 0, minutes: 0, seconds: 5);

   [SerializeField]
   private const string pingAddress = "8.8.8.8";

   private Ping ping;
   private DateTime startPingTime;

   /// <summary>
   /// Starts with an empty handler, so raising the event never meets a null delegate, even after
   /// every one-shot handler has removed itself.
   /// </summary>
   private event Action<bool> onConnectionChecked = (isInternetAvailable) => { };

   private void CheckInternetConnection()
   {
      if (Application.internetReachability == NetworkReachability.NotReachable)
      {
         OnConnectionChecked(false);
         return;
      }

      ping = new Ping(pingAddress);
      startPingTime = DateTime.Now; 
   }

   private void OnConnectionChecked(bool isInternetAvailable)
   {
      onConnectionChecked(isInternetAvailable);
   }

   private void Update()
   {
      if (ping == null)
         return;

      if (ping.isDone)
         OnConnectionChecked(isInternetAvailable: true);
      else if ((DateTime.Now - startPingTime) > noConnectionTime)
         OnConnectionChecked(isInternetAvailable: false);
   }
   
   public void _TryToConnectToInternet(Action onSuccessful, Action onFail)
   {
      Action<bool> newOnConnectionChecked = null;
      newOnConnectionChecked = isInternetAvailable => 
      {
         if (isInternetAvailable)
         {
            if (onSuccessful != null)
               onSuccessful();
         }   
         else
         {
            if (onFail != null)
               onFail();
         }   

         this.onConnectionChecked -= newOnConnectionChecked;
      };

      this.onConnectionChecked += newOnConnectionChecked;

      CheckInternetConnection();
   }

   public void _TryToConnectToInternet(Action<SmartFoxWrapper.RequestPair> onSuccessful, Action onFail, SmartFoxWrapper.RequestPair pair)
   {
      Action<bool> newOnConnectionChecked = null;
      newOnConnectionChecked = isInternetAvailable => 
      {
         if (isInternetAvailable)
         {
            if (onSuccessful != null)
               onSuccessful(pair);
         }   
         else
         {
            if (onFail != null)
               onFail();
         }   

         this.onConnectionChecked -= newOnConnectionChecked;
      };

      this.onConnectionChecked += newOnConnectionChecked;

      CheckInternetConnection();
   }
}
