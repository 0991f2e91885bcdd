/*
 * Represents a grid coordinate with value equality. Two LinkPoints of exactly the same type with
 * equal x and y are equal, and their hashes match, so points act as HashSet keys and List lookup
 * targets.
 */
using System;

public class LinkPoint {
    public int x { get; set; }
    public int y { get; set; }

    public string buildLogDesc() {
        // Formats the point as "x,y", for example "3,5".
        return "" + x + ","+ y;
    }

    public override bool Equals(object obj) {
        if (obj is null) {
            return false;
        }
        if (!obj.GetType().Equals(this.GetType())) {
            return false;
        }

        LinkPoint other = (LinkPoint)obj;
        return this.x == other.x && this.y == other.y;
    }

    public override int GetHashCode() {
        return this.x.GetHashCode() + this.y.GetHashCode();
    }
}
