/*
 * Checks persistence of the two save stores: DataStore's diamonds, exp and cars, and
 * UnlockDataStore's statistics, login streak and backgrounds. Each test changes values, then
 * Reload starts a fresh scene on the same save folder, so the read-back comes from disk.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void DataStoreIsSavedEncodedAndReadBack()
    {
        Load();
        DataStore.Instance.SaveDiamond(5);
        DataStore.Instance.SaveExp(40);
        DataStore.Instance.UnlockByLevel(DataStore.Instance.GetCarData(2));
        string file = Utility.SavedDataPath("Tunnel_DataStore_0");
        // The saved file does not contain the field name, so the data is not written as plain
        // text.
        Assert.DoesNotContain("diamond", File.ReadAllText(file));

        Reload();
        DataStore data = DataStore.Instance;
        // 40 exp is level 1 with 10 over (40 - 30); unlocking car 2 also selects it, leaving ids 0
        // and 2 owned among four cars.
        Assert.Equal((5, 1, 10, 2), (data.diamond.Value, data.level.Value, data.exp.Value, data.currentCarId.Value));
        Assert.Equal(new[] { 0, 2 }, data.carDatas.Where(c => c.own).Select(c => c.id));
        Assert.Equal(4, data.carDatas.Length);
    }

    [Fact]
    public void UnlockStatisticsAreSavedAndReadBack()
    {
        Load();
        UnlockDataStore unlock = UnlockDataStore.Instance;
        unlock.blockNum.Value = 7;
        unlock.totalHistoryScore.Value = 120;
        unlock.SaveToJSON();

        Reload();
        unlock = UnlockDataStore.Instance;
        // After a reload on the same day, the streak is 1 and the login date is today.
        Assert.Equal((7, 120, 1), (unlock.blockNum.Value, unlock.totalHistoryScore.Value, unlock.countinueLoginNum.Value));
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), unlock.loginTimeStr);
        Assert.Equal(new[] { 0, 1 }, unlock.bgDatas.Select(b => b.id));
    }

    [Fact]
    public void LoginDaysCountOncePerLaterDay()
    {
        Load();
        UnlockDataStore unlock = UnlockDataStore.Instance;
        // A second save on the same day keeps the streak at 1; a stored date of yesterday raises
        // it to 2.
        unlock.SaveLoginTime();
        Assert.Equal(1, unlock.countinueLoginNum.Value);
        unlock.loginTimeStr = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
        unlock.SaveLoginTime();
        Assert.Equal(2, unlock.countinueLoginNum.Value);
    }

    [Fact]
    public void ExpLevelsUpAcrossSeveralLevels()
    {
        Load();
        DataStore data = DataStore.Instance;
        Assert.Equal(new[] { 0, 30, 90, 180 }, Enumerable.Range(0, 4).Select(data.lvMinExp));
        data.SaveExp(0);
        Assert.Equal(0, data.level.Value);
        // 100 exp passes the 30 and 90 marks and lands at level 2 with 10 over; the percent is 10
        // out of level 2's span of 90 (180 - 90).
        data.SaveExp(100);
        Assert.Equal((2, 10), (data.level.Value, data.exp.Value));
        Assert.Equal(10 / 90f, data.GetLvPercent());
    }

    [Fact]
    public void CarsAndBackgroundsAreBoughtOnlyWithEnoughDiamondsAndOnce()
    {
        Scene scene = Load();
        DataStore data = DataStore.Instance;
        CarCfg car = scene.Asset<CarCfgDic>("carCfgDic").cars[1];
        CarCfg bg = scene.Asset<CarCfgDic>("bgCfgDic").cars[1];
        // 49 diamonds cannot buy car 1; at 80 it is bought, and the store then reports it as not
        // affordable.
        data.diamond.Value = 49;
        data.BuyCar(car);
        Assert.False(data.GetCarData(1).own);
        data.diamond.Value = 80;
        data.BuyCar(car);
        Assert.True(data.GetCarData(1).own);
        Assert.False(data.IsMoneyEnoughBuyCar(car));

        // Buying background 1 selects it and leaves 0 diamonds, after which it is reported as not
        // affordable.
        UnlockDataStore.Instance.BuyBg(bg);
        Assert.Equal((1, 0), (UnlockDataStore.Instance.currentBgId.Value, data.diamond.Value));
        Assert.False(UnlockDataStore.Instance.IsMoneyEnoughBuyBg(bg));
    }
}
