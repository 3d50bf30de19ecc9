using System;
using Microsoft.Win32;

namespace Zenranix.Modeler.Main
{
	internal static class TrialVersion
	{
		/// <summary>
		/// Days remaining run from 30 on the first day down to 0.
		/// </summary>
		private const int TRIAL_MAX_DAYS = 30;

		private const string KEY_NAME = @"SOFTWARE\Zenranix";
		private const string ENTRY_NAME = "InstallationInfo";

		/// <summary>
		/// выяснить, сколько еще пользовательских дней остается, пока версия активна перед тем как истечет ее срок.
		/// </summary>
		/// <returns></returns>
		internal static int DaysLeft()
		{
			DateTime installationDate;

			bool entryExists;

			// если запись не найдена, нужно записать дату установки в системный реестр.
			// this means we did not pass through the installer, so record the date now
			entryExists = GetRegistryEntry(KEY_NAME, ENTRY_NAME, out installationDate);

			if (entryExists)
			{
				// вычислить сколько прошло дней с момента записи в реестр времени инсталляции
				TimeSpan diff = DateTime.Now.Subtract(installationDate);

				// A negative difference (clock set back) or one over 30 days both give 0. For
				// example, 12 days after install returns 30 - 12 = 18.
				if (diff.Days < 0 || diff.Days > TRIAL_MAX_DAYS)
					return 0; // защита на случай ошибки, когда мы теоретически пройдем сюда.
				return TRIAL_MAX_DAYS - diff.Days;
			}


			// запись не найдена, значит нужно записать дату установки
			long installationDateLong = DateTime.Now.Ticks;
			// Ticks are written as a 64-bit value under HKEY_CURRENT_USER, so each Windows user
			// gets a separate record.
			CreateRegistryEntry(KEY_NAME, ENTRY_NAME, installationDateLong);

			// день установки
			return TRIAL_MAX_DAYS;
		}


		/// <summary>
		/// Возвращает наличие записи об инсталляции лицензии. Если запись обнаружена, то
		/// производится чтение данных в 64-битном представлении. 
		/// </summary>
		/// <param name="keyName">
		/// The name of the registry key 
		/// </param>
		/// <param name="entryName">
		/// The name of the registry setting
		/// </param>
		/// <param name="result">
		/// The value 
		/// </param>
		/// <returns>
		/// True if the entry exists.
		/// </returns>
		private static bool GetRegistryEntry(String keyName, String entryName, out System.DateTime result)
		{
			// default
			result = System.DateTime.Now;
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName);
			if (rk == null)
				return false;

			var value = rk.GetValue(entryName);
			if (value == null) //Entry does not exist
				return false;

			// The stored text is read as a tick count. A value that does not parse throws here.
			result = new System.DateTime(Int64.Parse((string)value));

			return true;
		}

		/// <summary>
		/// This routine creates a new entry to compare the date in.
		/// </summary>
		/// <param name="keyName">
		/// The name of the registry key 
		/// </param>
		/// <param name="entryName">
		/// The name of the registry setting
		/// </param>
		/// <param name="ticks"></param>
		private static void CreateRegistryEntry(String keyName, String entryName, long ticks)
		{
			// An existing key is opened for writing; otherwise it is created.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName, true) ??
				Registry.CurrentUser.CreateSubKey(keyName, RegistryKeyPermissionCheck.ReadWriteSubTree);

			// write the value to the entry
			rk.SetValue(entryName, ticks);
		}
	}
}
