/*
 * Reads answer through callbacks instead of return values. UploadUserData sends a whole
 * IStorageData, and CreateEmptyData gives a blank one to fill.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The cloud save of the signed-in user.
/// </summary>
public interface IStorageService
{
    void RetrieveDeviceID(Action<string> onRetrieve);
    void RetrieveSummary(Action<int[]> onRetrieve);
    void RetrieveUserData(Action<IStorageData> onComplete);
    void UploadUserData(IStorageData userData);
    IStorageData CreateEmptyData();
    void RetrieveRewardsData(Action<Dictionary<string, List<int>>> onComplete);
    void DecreaseOnRewardsData(string key, int coins, int diamonds, Action<bool> onTaskComplete);
}
