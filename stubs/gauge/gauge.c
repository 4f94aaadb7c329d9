/* Stand-in for the thickness gauge on its serial line. It opens a pseudo-terminal, links its device at
 * the path given and answers SerialPortUtil's commands: the connect reply, the history (one block for
 * each argument, readings separated by commas: block 01 answers the index command, blocks 02 up the
 * value command, then the end marker) and, after the start command, a reading: the first one given.
 * Each frame is ':', the count of characters after it, the block number, the type letter, the data,
 * and the low byte of the sum of the hex bytes and the type letter as a checksum. Each command that it
 * gets is printed.
 * Usage: gauge LINK BLOCK...   e.g. gauge /tmp/ttyGauge 20.32,1.5 3.10 */
#define _XOPEN_SOURCE 600
#define _DEFAULT_SOURCE
#include <fcntl.h>
#include <math.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

static const char *link_path;

static void unlink_and_exit(int sig)
{
    (void)sig;
    unlink(link_path);
    _exit(0);
}

static void send_frame(int fd, int block, char type, const char *data)
{
    char frame[600];
    unsigned sum = (unsigned)(5 + strlen(data) + 2) + block + type, byte;
    for (const char *p = data; *p; p += 2) {
        sscanf(p, "%2x", &byte);
        sum += byte;
    }
    int n = snprintf(frame, sizeof frame, ":%02zx%02d%c%s%02x\r\n", 5 + strlen(data) + 2, block, type, data, sum & 0xff);
    write(fd, frame, n);
}

/* Readings in hundredths, two bytes each, the low byte first. */
static void block_data(const char *readings, char *data)
{
    char copy[512];
    snprintf(copy, sizeof copy, "%s", readings);
    *data = 0;
    for (char *r = strtok(copy, ","); r; r = strtok(NULL, ",")) {
        unsigned v = (unsigned)lround(atof(r) * 100);
        data += sprintf(data, "%02x%02x", v & 0xff, (v >> 8) & 0xff);
    }
}

int main(int argc, char **argv)
{
    if (argc < 2 || argc > 7) {
        fprintf(stderr, "usage: gauge LINK [BLOCK...] (at most five blocks of readings, separated by commas)\n");
        return 2;
    }
    link_path = argv[1];
    int master = posix_openpt(O_RDWR | O_NOCTTY);
    grantpt(master);
    unlockpt(master);
    /* Holding the device open keeps the line up while the program under test opens and closes it. */
    int slave = open(ptsname(master), O_RDWR | O_NOCTTY);
    struct termios raw;
    tcgetattr(slave, &raw);
    cfmakeraw(&raw);
    tcsetattr(slave, TCSANOW, &raw);
    unlink(link_path);
    if (symlink(ptsname(master), link_path) != 0) {
        perror(link_path);
        return 1;
    }
    signal(SIGTERM, unlink_and_exit);
    signal(SIGINT, unlink_and_exit);
    printf("gauge: %s\n", link_path);
    fflush(stdout);

    char line[64], data[512];
    size_t len = 0;
    int next_block = argc - 2;
    char c;
    while (read(master, &c, 1) == 1) {
        if (len < sizeof line - 1) line[len++] = c;
        if (c != '\n') continue;
        line[len] = 0;
        len = 0;
        printf("gauge: got %s", line);
        fflush(stdout);
        if (strcmp(line, ":0700H4f\r\n") == 0) {
            send_frame(master, 0, 'H', "000000000001");
        } else if (strcmp(line, ":0700F4d\r\n") == 0) {
            next_block = 1;
            block_data(argc > 2 ? argv[2] : "", data);
            send_frame(master, 1, 'F', data);
        } else if (strcmp(line, ":0700Y60\r\n") == 0) {
            if (next_block < argc - 2) {
                block_data(argv[2 + next_block], data);
                next_block++;
                send_frame(master, next_block, 'Y', data);
            } else {
                send_frame(master, 0, 'Z', "");
            }
        } else if (strcmp(line, ":0700W5e\r\n") == 0) {
            char first[64];
            snprintf(first, sizeof first, "%.*s", argc > 2 ? (int)strcspn(argv[2], ",") : 0, argc > 2 ? argv[2] : "");
            block_data(first, data);
            send_frame(master, 0, 'D', data);
        }
    }
    return 0;
}
