/*
 * Holds the four collection slots of one shelf, read in order item1 to item4.
 */
using UnityEngine;

public class Rack : MonoBehaviour
{
    public CollectionObject item1;
    public CollectionObject item2;
    public CollectionObject item3;
    public CollectionObject item4;
}
