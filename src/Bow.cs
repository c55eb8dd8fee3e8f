/*
 * A serializable data holder for one bow: a name, description, price, three base stats and a
 * RequiredStats object with minimums, each behind an unchecked get/set property. Bow.Create starts
 * a bow with only its Id set.
 */
using System;

[System.Serializable]
public class Bow
{
    /// <summary>
    /// Unlike the other fields this one is public, so it can be written directly as well as through
    /// Id.
    /// </summary>
    public string _id;
    private string _nombre;
    private string _description;
    private int _price;
    private int _basePower;
    private int _baseReloading;
    private int _baseStability;
    /// <summary>
    /// Holds a reference, so a bow built by Create has null here until a RequiredStats object is
    /// assigned.
    /// </summary>
    private RequiredStats _requiredStats;

    public string Id{
        get{
            return _id;
        }
        set{
            _id = value;
        }
    }

    public string Nombre{
        get{
            return _nombre;
        }
        set{
            _nombre = value;
        }
    }

    public string Description{
        get{
            return _description;
        }
        set{
            _description = value;
        }
    }

    public int Price{
        get{
            return _price;
        }
        set{
            _price = value;
        }
    }

    public int BasePower{
        get{
            return _basePower;
        }
        set{
            _basePower = value;
        }
    }

    public int BaseReloading{
        get{
            return _baseReloading;
        }
        set{
            _baseReloading = value;
        }
    }

    public int BaseStability{
        get{
            return _baseStability;
        }
        set{
            _baseStability = value;
        }
    }

    public RequiredStats RequiredStats{
        get{
            return _requiredStats;
        }
        set{
            _requiredStats = value;
        }
    }

    /// <summary>
    /// Every field except Id keeps its default: null strings, zero stats and zero price.
    /// </summary>
    public static Bow Create(string _id){
        return new Bow { Id = _id};
    }
}
