using System.Collections.Generic;

public static class MyRandom
{
    public class RateModel
    {
        public int key;
        public int rate;
    }

    private static System.Random random = new System.Random();

    /// <summary>
    /// An int from min up to, but not including, max.
    /// </summary>
    public static int Range(int min, int max)
    {
        return max <= min ? min : random.Next(min, max);
    }

    /// <summary>
    /// Picks a key with a chance of its rate over the sum of the rates; 0 when no rate is set.
    /// </summary>
    public static int GetRandomKeyByRate(List<RateModel> list)
    {
        int total = 0;
        foreach (RateModel model in list)
            total += model.rate;
        int value = Range(0, total);
        foreach (RateModel model in list)
        {
            if (value < model.rate)
                return model.key;
            value -= model.rate;
        }
        return 0;
    }
}

/// <summary>
/// A bag of items drawn at random. Without repeat, a drawn item leaves the bag until it is
/// filled again.
/// </summary>
public class RandomItem<T>
{
    private List<T> items = new List<T>();
    private bool repeat;

    public RandomItem(bool repeat)
    {
        this.repeat = repeat;
    }

    public void AddItem(T item)
    {
        items.Add(item);
    }

    public bool IsEmpty()
    {
        return items.Count == 0;
    }

    public T GetItem()
    {
        int index = MyRandom.Range(0, items.Count);
        T item = items[index];
        if (!repeat)
            items.RemoveAt(index);
        return item;
    }
}
