// The client's wire format: frames of an 8-byte big-endian header (int16 total length, int16
// message type, uint32 mark) and a body of big-endian ints, strings with an int16 byte length,
// and lists with an int16 count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public class Writer
    {
        readonly MemoryStream stream = new MemoryStream();

        public Writer Short(int value) { stream.WriteByte((byte)(value >> 8)); stream.WriteByte((byte)value); return this; }
        public Writer Int(int value) { for (int shift = 24; shift >= 0; shift -= 8) stream.WriteByte((byte)(value >> shift)); return this; }

        public Writer Str(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            Short(bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
            return this;
        }

        public Writer List<T>(ICollection<T> items, Action<Writer, T> write)
        {
            Short(items.Count);
            foreach (T item in items) write(this, item);
            return this;
        }

        public Writer Ints(ICollection<int> items) { return List(items, (w, i) => w.Int(i)); }
        public byte[] ToArray() { return stream.ToArray(); }

        public static byte[] Frame(int type, byte[] body)
        {
            Writer w = new Writer();
            w.Short(8 + body.Length).Short(type).Int(8 + body.Length + type);
            w.stream.Write(body, 0, body.Length);
            return w.ToArray();
        }
    }

    public class Reader
    {
        readonly byte[] data;
        int position;

        public Reader(byte[] data) { this.data = data; }
        public int Short() { int v = (short)(data[position] << 8 | data[position + 1]); position += 2; return v; }
        public int Int() { int v = data[position] << 24 | data[position + 1] << 16 | data[position + 2] << 8 | data[position + 3]; position += 4; return v; }

        public string Str()
        {
            int length = Short();
            string s = Encoding.UTF8.GetString(data, position, length);
            position += length;
            return s;
        }

        public List<T> List<T>(Func<Reader, T> read)
        {
            int count = Short();
            List<T> items = new List<T>();
            for (int i = 0; i < count; i++) items.Add(read(this));
            return items;
        }
    }
}
