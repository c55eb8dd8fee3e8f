/*
 * A serializable data holder for one arrow type. Each field sits behind a plain get/set property
 * with no checks, and the static Create factory returns a new instance with only its Id set.
 */
using System;

[System.Serializable]
public class Arrow
{
    private string _id;
    private string _nombre;
    private string _description;
    private float _weight;
    private int _price;
    private string _store_id; // Identificador para la venta en la tienda
    /// <summary>
    /// Read and written only through OnlyBuyWithRealMoney, and stays false unless a caller sets it.
    /// </summary>
    private bool _onlyBuyWithRealMonet;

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

    public float Weight{
        get{
            return _weight;
        }
        set{
            _weight = value;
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

    public string StoreId{
        get{
            return _store_id;
        }
        set{
            _store_id = value;
        }
    }

    public bool OnlyBuyWithRealMoney{
        get{
            return _onlyBuyWithRealMonet;
        }
        set{
            _onlyBuyWithRealMonet = value;
        }
    }

    /// <summary>
    /// Every field other than Id keeps its default, so the strings are null, Weight and Price are 0
    /// and the flag is false until the caller assigns them.
    /// </summary>
    public static Arrow Create(string _id){
        return new Arrow { Id = _id};
    }
}
