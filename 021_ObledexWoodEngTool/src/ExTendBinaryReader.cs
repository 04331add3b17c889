/*
 * Extension methods on BinaryReader that read raw bytes from a stream and turn a fixed-size block
 * into a struct. ReadToStuct sizes its buffer with Marshal.SizeOf, fills it, then passes it to
 * BytesToStuct, which copies it into unmanaged memory and marshals it back out.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Obledex.Wood.EngTool
{
    internal static class ExTendBinaryReader
    {
        private static Object BytesToStuct(byte[] bytes, Type type)
        {
            //得到结构体的大小     
            int size = Marshal.SizeOf(type);
            //byte数组长度小于结构体的大小     
            if (size > bytes.Length)
            {
                //返回空     
                return null;
            }
            //分配结构体大小的内存空间     
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将byte数组拷到分配好的内存空间     
            Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体     
            object obj = Marshal.PtrToStructure(structPtr, type);
            //释放内存空间     
            Marshal.FreeHGlobal(structPtr);
            //返回结构体     
            return obj;
        }

        public static bool ReadToStuct<T>(this BinaryReader br, out T obj) where T : struct
        {
            //得到结构体的类型     
            Type stuctType = typeof(T);
            //得到结构体的大小     
            int size = Marshal.SizeOf(stuctType);
            //创建byte数组     
            byte[] bytes = new byte[size];
            // A short read, including end of stream, gives default(T) and false, but the reader
            // has still moved past whatever bytes it did read.
            if (br.Read(bytes, 0, size) != size)
            {
                obj = default(T);
                return false;
            }
            // The buffer is exactly the struct size, so BytesToStuct's null branch cannot be hit
            // here.
            obj = (T)BytesToStuct(bytes, stuctType);
            return true;
        }

        public static byte[] ReadTobyte(this BinaryReader br, int size)
        {
            byte[] bytes = new byte[size];
            // Only a zero-byte read returns null. A partial read still returns the full array:
            // with size 8 and 3 bytes left, it holds 3 data bytes followed by 5 zeros.
            if (br.Read(bytes, 0, size) == 0)
                return null;
            return bytes;
        }
    }
}
