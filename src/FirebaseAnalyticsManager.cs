/*
 * Static wrappers around FirebaseAnalytics for events, user properties and purchases. Most calls
 * catch and discard any exception so analytics failures do not reach game code, but the overload
 * taking a Parameter array lets exceptions through.
 */
using System;
using Firebase.Analytics;
using UnityEngine;

public class FirebaseAnalyticsManager

{

	public FirebaseAnalyticsManager()
	{
        
	}

	public static void LogEvent(string eventName, string parameterName, int value)
	{

		try
		{
			FirebaseAnalytics.LogEvent(eventName, parameterName, value);
		}
		catch (Exception ex)
		{

		}

        
	}
	public static void LogEvent(string eventName, string parameterName, double value)
	{

		try
		{
			FirebaseAnalytics.LogEvent(eventName, parameterName, value);
		}
		catch (Exception ex)
		{

		}

	}

	public static void LogEvent(string eventName, Parameter[] param)
	{
        FirebaseAnalytics.LogEvent(eventName, param);
	}

	public static void SetUserProperty(string propertyName, string property)
	{
        try
        {
            FirebaseAnalytics.SetUserProperty(propertyName, property);
        }
        catch (Exception ex)
        {

        }
        
	}

    public static void LogPurchase(double amount, string currencyCode) {
        try {
            // Logged as the standard e-commerce purchase event with currency and value parameters.
            Parameter[] ECOMMERCE_PURCHASE_param = {
            new Parameter(FirebaseAnalytics.ParameterCurrency, currencyCode),
            new Parameter(FirebaseAnalytics.ParameterValue, amount)};

		    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, ECOMMERCE_PURCHASE_param);
        } catch {

        }
    }

}
