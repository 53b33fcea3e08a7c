/* Stand-in for the maker's native reader micapsBaseA.dll, which can't be had:
   ReadMicapsData780 reads a diamond 780 file for real.
   Returns [0] the count of numbers read, then the numbers in order
   (qianyan, editionNo, type, anotheralti, dataNum, dataNum directions,
   dataNum values, ...), or NULL when the file can't be opened, its header
   isn't "diamond 780", or too few numbers follow. */
#include <stdio.h>
#include <stdlib.h>
#include <strings.h>

static float *data = NULL;

float *ReadMicapsData780(const char *filename)
{
    char word1[16], word2[16];
    int ch, count = 0, size = 64, dataNum;
    float number;
    FILE *f = fopen(filename, "r");
    if (f == NULL)
    {
        return NULL;
    }
    if (fscanf(f, "%15s %15s", word1, word2) != 2 || strcasecmp(word1, "diamond") != 0 || strcasecmp(word2, "780") != 0)
    {
        fclose(f);
        return NULL;
    }
    while ((ch = fgetc(f)) != EOF && ch != '\n')
    {
    }
    free(data);
    data = malloc(size * sizeof(float));
    while (fscanf(f, "%f", &number) == 1)
    {
        if (++count == size)
        {
            size *= 2;
            data = realloc(data, size * sizeof(float));
        }
        data[count] = number;
    }
    fclose(f);
    data[0] = (float)count;
    dataNum = count >= 5 ? (int)data[5] : 0;
    if (count < 5 || dataNum < 0 || count < 5 + 2 * dataNum)
    {
        return NULL;
    }
    return data;
}
